// Stand-in for the chat library's Eltalio_ChatLib.IServer (the chat library is not part of the project): the
// members SendChat calls, served by the chat server stand-in (stubs/ChatServer).
using System.Collections;

namespace Eltalio_ChatLib
{
	/// <summary>
	/// The chat service that clients reach by .NET Remoting as "Server". Client and server both
	/// reference this assembly, so the remote calls bind to the same type.
	/// </summary>
	public interface IServer
	{
		/// <summary>
		/// Signs a user in; true when the service accepts the user and password.
		/// </summary>
		bool SignIn(string username, string password, bool online);

		/// <summary>
		/// The user names that belong to a contact group, e.g. "Master".
		/// </summary>
		ArrayList GetContacts(string group);

		/// <summary>
		/// Delivers a message of the given kind (e.g. "NOTE") from one user to another; false when
		/// the service cannot deliver it.
		/// </summary>
		bool Send(string from, string to, string message, string kind);
	}
}
