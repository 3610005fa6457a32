// Stands in for RareEdge.Twitteroo, the Twitter client library 018's VisionConnect uses (not served by any package,
// and Twitter's old API is gone). It keeps each account's statuses in a file under the local application data folder
// (Twitteroo/<account>.txt, one "ticks<TAB>text" line per status), so a status put is read back by GetTimeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace RareEdge.Twitteroo
{
    /// <summary>The timelines GetTimeline can read; the stand-in keeps the user timeline only.</summary>
    public enum Timeline
    {
        UserTimeline
    }

    /// <summary>One status update.</summary>
    public class Status
    {
        public DateTime CreatedAt;
        public string Text;
    }

    /// <summary>A user with the status the timeline entry carries.</summary>
    public class User
    {
        public string Name;
        public Status Status;
    }

    /// <summary>The entries of a timeline, newest first.</summary>
    public class Users : IEnumerable
    {
        private readonly List<User> items = new List<User>();

        internal void Add(User user)
        {
            items.Add(user);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>The client of one account.</summary>
    public class TwitterooCore
    {
        public string Username;
        public string Password;

        public TwitterooCore(string username, string password)
        {
            Username = username;
            Password = password;
        }

        private string StoreFile()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Twitteroo");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Username + ".txt");
        }

        /// <summary>Reads the account's statuses, newest first.</summary>
        public Users GetTimeline(Timeline timeline)
        {
            Users users = new Users();
            string file = StoreFile();
            if (!File.Exists(file))
                return users;
            string[] lines = File.ReadAllLines(file);
            for (int i = lines.Length - 1; i >= 0; i--)
            {
                string[] parts = lines[i].Split(new char[] { '\t' }, 2);
                Status status = new Status();
                status.CreatedAt = new DateTime(long.Parse(parts[0]));
                status.Text = parts[1];
                User user = new User();
                user.Name = Username;
                user.Status = status;
                users.Add(user);
            }
            return users;
        }

        /// <summary>Posts a status and returns the user carrying it.</summary>
        public User ChangeStatus(string text)
        {
            Status status = new Status();
            status.CreatedAt = DateTime.Now;
            status.Text = text.Replace("\r", " ").Replace("\n", " ").Replace("\t", " ");
            File.AppendAllText(StoreFile(), status.CreatedAt.Ticks + "\t" + status.Text + Environment.NewLine);
            User user = new User();
            user.Name = Username;
            user.Status = status;
            return user;
        }
    }
}
