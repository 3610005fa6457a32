using System;
using System.Net.Sockets;
using App.Certificates;

namespace App.Certificates
{
	// This is the object that is returned when a new connection is accepted by a server component.
	// Not sealed: the Connection wrapper tests it for IDescriptiveProps, which a sealed class that
	// lacks it could not even be cast to.
	internal class ClientConnection : ChannelBase, System.ICloneable
	{
		private SocketServer server = null;
		
		protected internal string ConnectionId = null;

		/// <summary>
		/// The base channel gets null in place of an owner, so all callbacks below reach the server
		/// only through this field and identify themselves by connection id.
		/// </summary>
		internal ClientConnection(SocketServer server, System.Net.Sockets.Socket socket, object state, string connectionId) : base(null, socket, state)
		{
			this.server = server;
			this.ConnectionId = connectionId;
		}

		public void HandleMessage(ByteSink sink)
		{
			// Incoming data is handed straight to the base channel's processing.
			this.Jd(sink);
		}

		public string GetConnectionId()
		{
			return ConnectionId;
		}

        public string GetConnectionName()
        {
            return this.Jg();
        }

		public override void NotifyStatus(int code, string message)
		{
			this.server.ReleaseConnection(ConnectionId, code, message);
		}

		public override void NotifyClosed()
		{
			this.server.HandleClosed(ConnectionId);
		}

		public override void ForwardData(byte[] data, bool eol)
		{
			this.server.SendData(ConnectionId, data, eol);
		}

		public override void NotifyFailure(int code, string message)
		{
			this.server.DropConnection(ConnectionId, code, message);
		}

		public override void NotifyWarning(int code, string message)
		{
			this.server.ReportError(ConnectionId, code, message);
		}

		public object Clone()
		{
			// Cloning always throws, so a connection cannot be duplicated; any caller that clones
			// channels generically must expect this exception for accepted connections.
			throw (new EngineException(702, "Clone is not supported by " + "Connection."));
		}
	}
}
