/*
 * Static state shared by the sender: remote server proxy, loaded contacts, and sending user name.
 */
using System.Collections;
using Eltalio_ChatLib;

namespace ZenviTia
{
	internal class Global
	{
		
		internal static IServer server;
		internal static Hashtable windowList = new Hashtable();
		internal static System.Collections.ArrayList contactList = new ArrayList();
		internal static string username = "";

	}
}
