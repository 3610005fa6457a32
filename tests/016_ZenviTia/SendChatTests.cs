using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;
using ZenviTia;

namespace Tests
{
    /// <summary>
    /// Starts the chat server stand-in (stubs/ChatServer) on 127.0.0.1:711 with the users of the
    /// group "Master"; chat.example points at 127.0.0.1 through /etc/hosts.
    /// </summary>
    public sealed class ChatServerFixture : IDisposable
    {
        public readonly string Mailbox = Path.Combine(Path.GetTempPath(), "chat-mailbox-" + Guid.NewGuid().ToString("N"));
        readonly Process server;

        public ChatServerFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChatServer.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Mailbox + "\" carol alice bob")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });
            if (server.StandardOutput.ReadLine() != "ready")
                throw new InvalidOperationException("chat server stand-in did not start");
        }

        /// <summary>The messages delivered to a user, in delivery order, as "from|kind|text".</summary>
        public List<string> Received(string user)
        {
            string folder = Path.Combine(Mailbox, user);
            if (!Directory.Exists(folder))
                return new List<string>();
            return Directory.GetFiles(folder).OrderBy(f => f).Select(f =>
            {
                string[] parts = File.ReadAllText(f).Split(new[] { "\n\n" }, 2, StringSplitOptions.None);
                string[] head = parts[0].Split('\n');
                return head[0].Substring("From: ".Length) + "|" + head[1].Substring("Kind: ".Length) + "|" + parts[1];
            }).ToList();
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Mailbox, true);
        }
    }

    public class SendChatTests : IClassFixture<ChatServerFixture>
    {
        readonly ChatServerFixture chat;

        public SendChatTests(ChatServerFixture chat)
        {
            this.chat = chat;
        }

        [Fact]
        public void MessageToOneContactArrivesOnlyThere()
        {
            new SendChat().Send("alice", "bob", "lunch at one");

            Assert.Contains("alice|NOTE|lunch at one", chat.Received("bob"));
            Assert.DoesNotContain("alice|NOTE|lunch at one", chat.Received("carol"));
            Assert.DoesNotContain("alice|NOTE|lunch at one", chat.Received("alice"));
        }

        [Fact]
        public void AllReachesEveryContactOnceInSortedOrder()
        {
            SendChat sender = new SendChat();
            sender.Send("bob", "ALL", "server restart");
            sender.Send("bob", "all users", "server back");

            foreach (string user in new[] { "alice", "bob", "carol" })
                Assert.Equal(new[] { "bob|NOTE|server restart", "bob|NOTE|server back" },
                    chat.Received(user).Where(m => m.StartsWith("bob|NOTE|server", StringComparison.Ordinal)));
            // Delivery numbers run across all mailboxes: the contacts were sent to in sorted order.
            string[] numbers = new[] { "alice", "bob", "carol" }.Select(user => Path.GetFileName(
                Directory.GetFiles(Path.Combine(chat.Mailbox, user)).First(f => File.ReadAllText(f).EndsWith("server restart", StringComparison.Ordinal)))).ToArray();
            Assert.Equal(numbers.OrderBy(n => n, StringComparer.Ordinal), numbers);
        }

        [Fact]
        public void MessageGivenAsFilePathArrivesAsTheFileText()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "first line\nsecond line\n");
            try
            {
                new SendChat().Send("carol", "alice", path);
            }
            finally
            {
                File.Delete(path);
            }

            Assert.Contains("carol|NOTE|first line\nsecond line\n", chat.Received("alice"));
        }
    }
}
