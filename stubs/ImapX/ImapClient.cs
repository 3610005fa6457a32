// Stands in for the ImapX library's ImapClient (ImapX is not served by NuGet). It holds only the
// members that 019_ZenviTia calls and hands the IMAP work on to MailKit's ImapClient.
namespace ImapX
{
    using System;
    using MailKit.Security;

    /// <summary>
    /// An IMAP connection to one server, made by Connection and closed by LogOut and Disconnect.
    /// </summary>
    public class ImapClient
    {
        private readonly string host;
        private readonly int port;
        private readonly bool useSsl;
        internal readonly MailKit.Net.Imap.ImapClient Client = new MailKit.Net.Imap.ImapClient();

        /// <summary>
        /// With useSsl the connection is TLS from its start (as on port 993), otherwise plain.
        /// </summary>
        public ImapClient(string host, int port, bool useSsl)
        {
            this.host = host;
            this.port = port;
            this.useSsl = useSsl;
            Folders = new FolderCollection(this);
        }

        public FolderCollection Folders { get; private set; }

        /// <summary>
        /// Connects to the server; false when the server cannot be reached or the TLS handshake
        /// fails (for example an untrusted certificate).
        /// </summary>
        public bool Connection()
        {
            try
            {
                Client.Connect(host, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs in; false when the server refuses the user name or password.
        /// </summary>
        public bool LogIn(string login, string password)
        {
            try
            {
                Client.Authenticate(login, password);
                return true;
            }
            catch (AuthenticationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends LOGOUT and closes the connection.
        /// </summary>
        public void LogOut()
        {
            if (Client.IsConnected)
            {
                Client.Disconnect(true);
            }
        }

        /// <summary>
        /// Closes the connection without LOGOUT, when it is still open.
        /// </summary>
        public void Disconnect()
        {
            if (Client.IsConnected)
            {
                Client.Disconnect(false);
            }
        }
    }
}
