/*
 * Stand-in for the Eltalio chat server, which cannot be had. It serves Eltalio_ChatLib.IServer by
 * .NET Remoting over HTTP (SOAP) on 127.0.0.1, port 711 (the port SendChat names), as the
 * object "Server". The users given on the command line make up the contact group "Master" and
 * sign in with an empty password. Each message is delivered to its recipient's mailbox folder,
 * <mailbox>/<recipient>/<n>.txt, as "From:" and "Kind:" lines, a blank line and the text, so a
 * test can read what arrived.
 *
 * Usage: ChatServer.exe <mailbox folder> <user> [<user>...]
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Threading;
using Eltalio_ChatLib;

namespace ChatServer
{
	public class Server : MarshalByRefObject, IServer
	{
		readonly string mailbox;
		readonly ArrayList users;
		readonly Hashtable signedIn = new Hashtable();
		int delivered;

		public Server(string mailbox, ArrayList users)
		{
			this.mailbox = mailbox;
			this.users = users;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public bool SignIn(string username, string password, bool online)
		{
			if (!users.Contains(username) || password != "")
				return false;
			lock (signedIn)
				signedIn[username] = online;
			return true;
		}

		public ArrayList GetContacts(string group)
		{
			if (group != "Master")
				return new ArrayList();
			return new ArrayList(users);
		}

		public bool Send(string from, string to, string message, string kind)
		{
			lock (signedIn)
			{
				if (!signedIn.ContainsKey(from) || !users.Contains(to))
					return false;
				string folder = Path.Combine(mailbox, to);
				Directory.CreateDirectory(folder);
				delivered++;
				File.WriteAllText(Path.Combine(folder, delivered.ToString("0000") + ".txt"),
					"From: " + from + "\nKind: " + kind + "\n\n" + message, Encoding.UTF8);
			}
			return true;
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: ChatServer.exe <mailbox folder> <user> [<user>...]");
				return 2;
			}
			ArrayList users = new ArrayList();
			for (int i = 1; i < args.Length; i++)
				users.Add(args[i]);
			Directory.CreateDirectory(args[0]);

			ChatChannel channel = new ChatChannel(711, "chat.example", "127.0.0.1");
			ChannelServices.RegisterChannel(channel, false);
			channel.StartListening(null);
			RemotingServices.Marshal(new Server(args[0], users), "Server", typeof(IServer));

			Console.WriteLine("ready");
			Console.Out.Flush();
			// Runs until its standard input closes or it is stopped.
			while (Console.In.ReadLine() != null)
			{
			}
			return 0;
		}
	}
}
