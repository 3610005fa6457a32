/*
 * Lets a COM client send email through SMTP and read messages from an IMAP mailbox as XML. Callers
 * set the public ecm_ fields, call connect to build the SmtpClient and createmail to start a
 * message, add recipients and attachments, then call Send, which copies the sender, subject and
 * body from the fields into the message. Reading goes through getMessageCollection, which logs in
 * over IMAP, searches one folder and passes the results to getXmlFromMessages. That method saves
 * each accepted attachment into ecm_tempdir, writes its path into the XML and flags the message as
 * seen. ObjectToXml is a separate static helper that turns any serializable object into an XML
 * string.
 */
namespace ZenviTia
{
    using System;
    using System.Text;
    using System.Net.Mail;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Serialization;
    using System.IO;
    using ImapX;


    /// <summary>
    /// ProgId with an AutoDual class interface registers the class for COM under this name and
    /// exposes its public methods and fields to both late-bound and early-bound clients.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("ZenviTia.VisionEcm")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class VisionEcm
    {
        /// <summary>
        /// The SMTP settings are read only by connect, while the ecm_mail fields are read by Send
        /// when it runs, so they can still change after createmail.
        /// </summary>
        public string ecm_server = "mail.company.example";
        public int ecm_serverport = 25;
        public bool ecm_ssl = false;
        public string ecm_user = "";
        public string ecm_pass = "";
        public string ecm_mailfrom="";
        public string ecm_mailsubject = "";
        public string ecm_mailbody = "";
        public string ecm_mailerror = "";
        /// <summary>
        /// IMAP login values used by getMessageCollection, which always asks for an SSL connection.
        /// </summary>
        public string ecm_faxuser = "";
        public string ecm_faxpass = "";
        public string ecm_faxserver = "imap.gmail.com";
        public string ecm_tempdir = "";
        public int ecm_faxport = 993;


        /// <summary>
        /// Stays null until createmail runs, and every attach, add and Send call works on it.
        /// </summary>
        MailMessage mail;

        public SmtpClient SmtpServer;
        public bool haderrors = false;
        public bool errorprotection = true;
        public bool advancederrors = true;

        public void connect()
        {
            // Only configures the client; no network contact happens until Send.
            SmtpServer = new SmtpClient(ecm_server); 

            SmtpServer.Port = ecm_serverport;
            SmtpServer.UseDefaultCredentials = false;
            SmtpServer.Credentials = new NetworkCredential(ecm_user, ecm_pass); 
            SmtpServer.EnableSsl = ecm_ssl;
        }

        public void createmail()
        {
            // Calling this again drops the previous message along with its recipients and
            // attachments.
            mail = new MailMessage();
        }

        public void attach(string attach_file, string attach_name)
        {
            // The content type is always octet-stream whatever the extension, and attach_name
            // replaces the display name, while the one-argument overload keeps the name taken from
            // the file path.
            System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(attach_file, System.Net.Mime.MediaTypeNames.Application.Octet);
            attachment.Name = attach_name;
            mail.Attachments.Add(attachment);
        }

        public void attach(string attach_file)
        {
            System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(attach_file, System.Net.Mime.MediaTypeNames.Application.Octet);
            mail.Attachments.Add(attachment);
        }
        public void add_recipient(string mailrecipient)
        {
            mail.To.Add(mailrecipient);
        }

        public void add_bcc(string mailrecipient)
        {
            mail.Bcc.Add(mailrecipient);
        }

        public void add_cc(string mailrecipient)
        {
                mail.CC.Add(mailrecipient);
        }

        public void set_delivery(bool delivery)
        {
            // true asks the server for a delivery notification on success only; false asks for
            // none.
            if (delivery)
            {
                mail.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess;
            }
            else
            {
                mail.DeliveryNotificationOptions = DeliveryNotificationOptions.None;
            }
        }
        /// <summary>
        /// The return value is haderrors, so true means this send failed, with its text in
        /// ecm_mailerror. Call createmail and connect before this.
        /// </summary>
        public bool Send()
        {
                // Cleared on each call so an earlier failure does not carry over, while
                // ecm_mailerror keeps the text of the last failure.
                haderrors = false;
                try
                {
                    mail.From = new MailAddress(ecm_mailfrom);
                    mail.Subject = ecm_mailsubject;
                    mail.Body = ecm_mailbody;
                    // The body is always sent as HTML.
                    mail.IsBodyHtml = true;
                    SmtpServer.Send(mail);
                }
                catch (Exception err)
                {
                    haderrors=true;
                    ecm_mailerror = err.Message;
                }
                return haderrors;
        }
        
        public string get_error_result()
        {
            return "";
        }
        public void UnloadApp()
        {
            // Acts only in a non-default AppDomain; in the default domain the call returns without
            // doing anything.
            AppDomain currentDomain = AppDomain.CurrentDomain;
            if (!currentDomain.IsDefaultAppDomain())
                AppDomain.Unload(currentDomain);
        }
        /// <summary>
        /// Returns either the XML or a status string whose numeric prefix tells the failure: 01
        /// when the connection fails and 02 when the login fails.
        /// </summary>
        public string getMessageCollection(string search_folder, string search_commands)
        {
            ImapX.ImapClient mClient = new ImapX.ImapClient(ecm_faxserver, ecm_faxport, true);
            bool success = false;
            bool loggedIn = false;

            success = mClient.Connection();

            if (success)
            {
                loggedIn = mClient.LogIn(ecm_faxuser, ecm_faxpass);

                if (loggedIn)
                {
                    var main = mClient.Folders;
                    // The folder is looked up by name, and search_commands goes to Search
                    // unchanged.
                    MessageCollection searchMessages = mClient.Folders[search_folder].Search(search_commands, true);
                    string xmlMessages = getXmlFromMessages(searchMessages);
                    // Logout comes after the XML is built because getXmlFromMessages sets flags
                    // and saves attachments while the session is still open.
                    mClient.LogOut();
                    mClient.Disconnect();
                    return xmlMessages;
                }
                else
                {
                    mClient.Disconnect();
                    return "02:Login Failed";
                }
            }
            else
            {
                return "01:Connection Failed";
            }
        }

        /// <summary>
        /// Builds one Mail root holding a Messages element per message, with MessageType set to
        /// Email, its header and body elements, and an Attachments list that may be empty.
        /// </summary>
        public string getXmlFromMessages(MessageCollection xmlMessages)
        {
            string outString = "";
            XmlDocument xml = new XmlDocument();
            XmlDeclaration xmldecl = xml.CreateXmlDeclaration("1.0", null, null);
            xml.AppendChild(xmldecl);

            XmlElement Mail = xml.CreateElement("Mail");     
            xml.AppendChild(Mail);

            foreach (var mail in xmlMessages)   
            {
                XmlElement Messages = xml.CreateElement("Messages");
                Messages.SetAttribute("MessageType", "Email");

                XmlElement MessageID = xml.CreateElement("MessageID");
                MessageID.InnerText = mail.MessageId;

                XmlElement FromAddress = xml.CreateElement("FromAddress");
                // Only the first sender in the From list is recorded.
                FromAddress.InnerText = mail.From[0].Address;

                XmlElement FromName = xml.CreateElement("FromName");
                FromName.InnerText = mail.From[0].DisplayName;

                XmlElement Subject = xml.CreateElement("Subject");
                Subject.InnerText = mail.Subject;

                XmlElement HtmlBody = xml.CreateElement("HtmlBody");
                // Bodies are set as InnerText, so any HTML markup is escaped and appears as text
                // in the output.
                HtmlBody.InnerText = mail.HtmlBody.TextData;

                XmlElement TextBody = xml.CreateElement("TextBody");
                TextBody.InnerText = mail.TextBody.TextData;

                Messages.AppendChild(MessageID);
                Messages.AppendChild(FromAddress);
                Messages.AppendChild(FromName);
                Messages.AppendChild(Subject);
                Messages.AppendChild(HtmlBody);
                Messages.AppendChild(TextBody);

                XmlElement Attachments = xml.CreateElement("Attachments");

                foreach (var attachment in mail.Attachments)
                {
                    // Attachments with no name, or whose name would resolve outside ecm_tempdir,
                    // are neither saved nor listed.
                    if (!IsInsideFolder(ecm_tempdir, attachment.FileName))
                    {
                        continue;
                    }

                    XmlElement Attachment = xml.CreateElement("Attachment");
                    // The file goes into ecm_tempdir, and FileData holds the full path to it, not
                    // the file contents.
                    attachment.SaveFile(ecm_tempdir + @"\");

                    XmlElement FileData = xml.CreateElement("FileData");
                    FileData.InnerText = ecm_tempdir + @"\" + attachment.FileName;

                    XmlElement FileName = xml.CreateElement("FileName");
                    FileName.InnerText = attachment.FileName;

                    XmlElement FileEncoding = xml.CreateElement("FileEncoding");
                    FileEncoding.InnerText = attachment.FileEncoding;

                    XmlElement FileType = xml.CreateElement("FileType");
                    FileType.InnerText = attachment.FileType;

                    Attachment.AppendChild(FileName);
                    Attachment.AppendChild(FileType);
                    Attachment.AppendChild(FileData);
                    Attachment.AppendChild(FileEncoding);

                    Attachments.AppendChild(Attachment);
                }
                Messages.AppendChild(Attachments);
                Mail.AppendChild((Messages));

                // Every message the search returned is flagged as seen once its element has been
                // added.
                mail.SetFlag("\\Seen");
            }
            outString  = xml.OuterXml;
            return outString;
        }
        
        private static bool IsInsideFolder(string folder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            // GetFullPath resolves relative parts such as "..". With folder C:\tmp, "a.pdf"
            // becomes C:\tmp\a.pdf and is accepted, while "..\a.pdf" becomes C:\a.pdf and is
            // rejected.
            string baseDir = Path.GetFullPath(folder + @"\");
            string target = Path.GetFullPath(folder + @"\" + fileName);
            // The length check also rejects names that resolve to the folder itself, such as ".".
            return target.Length > baseDir.Length
                && target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        public static string ObjectToXml<T>(T objectToSerialise)
        {
            StringWriter stringWriter = new StringWriter(new StringBuilder());
            // Uses the runtime type rather than T, so a derived object is serialized with all of
            // its own members.
            XmlSerializer xmlSerializer = new XmlSerializer(objectToSerialise.GetType());
            // Serializing with a namespaces object that holds only the empty prefix stops the
            // default xsi and xsd declarations from being added to the root element.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "");
            
            xmlSerializer.Serialize(stringWriter, objectToSerialise, ns);
            return stringWriter.ToString();
        }
    }
}
