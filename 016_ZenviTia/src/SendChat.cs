/*
 * Sends a chat note through a .NET Remoting server from a public class registered under a COM
 * ProgId. Send connects a proxy into Global.server, signs in the sender, and treats the message
 * text as a file path when such a file exists, sending the file's contents instead. sendmessage
 * then delivers to one contact, or to every contact from the "Master" list when the recipient
 * begins with ALL, rebuilding Global.contactList along the way.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Collections;
using System.Runtime.InteropServices;


namespace ZenviTia
{
	[ProgId("ZenviTia.SendChat")]
	public class SendChat
	{

		string chatmessage;
		string chatcontact;
        string hostIP = "chat.example";
        public SendChat()
		{
        }
        string chatserver = "chat.example";

        public void Send(string cUserFrom, string cUserTo, string cMessage)
		{
			chatcontact = cUserTo;
			chatmessage = cMessage;
		
			try
			{
				// The proxy is stored globally so sendmessage reuses it.
				Global.server = (Eltalio_ChatLib.IServer)RemotingServices.Connect(typeof(Eltalio_ChatLib.IServer), "http://" + hostIP  + ":711/Server");
			}
			catch (Exception oEx)
			{
				MessageBox.Show(oEx + "\n" + oEx.Message);
				return;
			}				

			Global.username = cUserFrom;


			string txtmessage;
			if (Global.server.SignIn(cUserFrom, "", true))
			{
				// For example, a message of C:\note.txt naming an existing file sends that file's
				// text; any other string is sent as typed.
				if (System.IO.File.Exists(chatmessage))
				{
					FileStream fileStream;
					StreamReader streamReader;
					string text;
					fileStream = new FileStream(chatmessage, FileMode.Open, FileAccess.Read);
					streamReader = new StreamReader(fileStream);
					text = streamReader.ReadToEnd();
					streamReader.Close();
					fileStream.Close();
					txtmessage = text;
				}
				else
				{
					txtmessage = chatmessage;
				}
				//send a message
				sendmessage(txtmessage);
			}
			else
			{
			}
		}

		private void sendmessage(string txtMessage)
		{
			ArrayList allcontacts;
			Eltalio_ChatControls.Eltalio_ChatContact ccontact;
			if (chatcontact != "")
			{
				// The test is case-insensitive and trims first, so " all", "All" and "ALLUSERS"
				// all broadcast.
				if (chatcontact.ToUpper().Trim().StartsWith("ALL", StringComparison.Ordinal))
				{
					//load all contacts
					allcontacts = null;
					try
					{
						allcontacts = Global.server.GetContacts("Master");
					}
					catch
					{
						// If the contact list cannot be fetched, nothing is sent.
						return ;
					}
					allcontacts.Sort();
					Global.contactList.Clear();
					foreach (object tempObj in allcontacts)
					{
						ccontact = new Eltalio_ChatControls.Eltalio_ChatContact();
						ccontact.Contact = tempObj as string;
						Global.contactList.Add(ccontact);

					}

					foreach (object tempObj2 in Global.contactList)
					{
						ccontact = (Eltalio_ChatControls.Eltalio_ChatContact)tempObj2;
						string s = ccontact.Contact;
						//send the message
							if (!Global.server.Send(Global.username, s, txtMessage, "NOTE"))
						{
						}
					}
				}
				else
				{
					//send the message
						if (!Global.server.Send(Global.username, chatcontact, txtMessage, "NOTE"))
					{
					}
				}

			}
			else
			{
				MessageBox.Show("No chat contact found:" + chatcontact + "....");
			}

		}

	}
}
