// Stands in for the ImapX library's MessageCollection, Message, MessageBody and Attachment (ImapX is
// not served by NuGet). Only the members that 019_ZenviTia calls; MailKit fetches and MimeKit parses.
namespace ImapX
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MailKit;
    using MimeKit;

    /// <summary>
    /// The messages a folder search found, in the server's order.
    /// </summary>
    public class MessageCollection : List<Message>
    {
    }

    /// <summary>
    /// One message of a folder, read from the server's copy of it.
    /// </summary>
    public class Message
    {
        private readonly IMailFolder folder;
        private readonly UniqueId uid;
        private MimeMessage mime;

        internal Message(IMailFolder folder, UniqueId uid)
        {
            this.folder = folder;
            this.uid = uid;
        }

        /// <summary>
        /// Fetches the whole message (BODY.PEEK[], which leaves the \Seen flag alone).
        /// </summary>
        internal void Download()
        {
            mime = folder.GetMessage(uid);
        }

        private MimeMessage Mime
        {
            get
            {
                if (mime == null)
                {
                    Download();
                }
                return mime;
            }
        }

        public string MessageId
        {
            get { return Mime.MessageId; }
        }

        public List<System.Net.Mail.MailAddress> From
        {
            get { return Mime.From.Mailboxes.Select(m => new System.Net.Mail.MailAddress(m.Address, m.Name)).ToList(); }
        }

        public string Subject
        {
            get { return Mime.Subject; }
        }

        /// <summary>
        /// The text/html body; its TextData is empty when the message has none.
        /// </summary>
        public MessageBody HtmlBody
        {
            get { return new MessageBody(Mime.HtmlBody); }
        }

        /// <summary>
        /// The text/plain body; its TextData is empty when the message has none.
        /// </summary>
        public MessageBody TextBody
        {
            get { return new MessageBody(Mime.TextBody); }
        }

        /// <summary>
        /// The parts sent as attachments (Content-Disposition: attachment).
        /// </summary>
        public Attachment[] Attachments
        {
            get { return Mime.Attachments.OfType<MimePart>().Select(p => new Attachment(p)).ToArray(); }
        }

        /// <summary>
        /// Adds one flag on the server: a system flag such as "\Seen" or "\Flagged", or else a keyword.
        /// </summary>
        public void SetFlag(string flag)
        {
            MessageFlags system;
            if (flag.StartsWith("\\") && Enum.TryParse(flag.Substring(1), true, out system))
            {
                folder.AddFlags(uid, system, true);
            }
            else
            {
                folder.AddFlags(uid, MessageFlags.None, new HashSet<string> { flag }, true);
            }
        }
    }

    /// <summary>
    /// The decoded text of one body part.
    /// </summary>
    public class MessageBody
    {
        internal MessageBody(string text)
        {
            TextData = text ?? "";
        }

        public string TextData { get; private set; }
    }

    /// <summary>
    /// One attached file of a message.
    /// </summary>
    public class Attachment
    {
        private readonly MimePart part;

        internal Attachment(MimePart part)
        {
            this.part = part;
        }

        public string FileName
        {
            get { return part.FileName; }
        }

        /// <summary>
        /// The Content-Transfer-Encoding it was sent in, such as "base64"; empty when not given.
        /// </summary>
        public string FileEncoding
        {
            get { return (part.Headers[HeaderId.ContentTransferEncoding] ?? "").Trim(); }
        }

        /// <summary>
        /// The MIME type, such as "application/pdf".
        /// </summary>
        public string FileType
        {
            get { return part.ContentType.MimeType; }
        }

        /// <summary>
        /// Writes the decoded content into folder under FileName.
        /// </summary>
        public void SaveFile(string folder)
        {
            using (FileStream stream = File.Create(Path.Combine(folder, FileName)))
            {
                part.Content.DecodeTo(stream);
            }
        }
    }
}
