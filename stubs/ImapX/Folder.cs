// Stands in for the ImapX library's FolderCollection and Folder (ImapX is not served by NuGet).
// Only the members that 019_ZenviTia calls; the IMAP work is MailKit's.
namespace ImapX
{
    using MailKit;
    using MailKit.Net.Imap;

    /// <summary>
    /// The mailboxes of one logged-in client, looked up by name.
    /// </summary>
    public class FolderCollection
    {
        private readonly ImapClient client;

        internal FolderCollection(ImapClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// The folder with this full name, such as "INBOX" or "Archive/Fax".
        /// </summary>
        public Folder this[string name]
        {
            get { return new Folder((ImapFolder)client.Client.GetFolder(name)); }
        }
    }

    /// <summary>
    /// One mailbox, selected read-write on its first search so that flags can be set on its messages.
    /// </summary>
    public class Folder
    {
        private readonly ImapFolder folder;

        internal Folder(ImapFolder folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Runs an IMAP SEARCH with the given criteria (for example "UNSEEN" or "ALL"); with fetch
        /// the messages found are downloaded now, otherwise when first read. Downloading does not
        /// mark a message seen.
        /// </summary>
        public MessageCollection Search(string query, bool fetch)
        {
            if (!folder.IsOpen || folder.Access != FolderAccess.ReadWrite)
            {
                folder.Open(FolderAccess.ReadWrite);
            }
            var found = new MessageCollection();
            foreach (UniqueId uid in folder.Search(query).UniqueIds)
            {
                var message = new Message(folder, uid);
                if (fetch)
                {
                    message.Download();
                }
                found.Add(message);
            }
            return found;
        }
    }
}
