/*
 * Forwards each callback that TcpConnection raises to the ChannelBase given at construction, which
 * is also passed to the base constructor. Errors, closing, data, faults and the connected signal
 * go to the matching Handle method, and OnReceive's count and bytes go to HandleTransfer.
 */
using System.Net.Sockets;

namespace App.Certificates {
  internal sealed class ClientEventBridge : TcpConnection {
    private ChannelBase parent;

    public ClientEventBridge(ChannelBase parent, System.Net.Sockets.Socket sckt, object o) : base(parent, sckt, o) {
      this.parent = parent;
    }

    public override void OnErrorChanged(EngineException exc) {
      parent.HandleErrorChanged(exc);
    }

    public override void OnClosing(EngineException exc) {
      parent.HandleClosing(exc);
    }

    public override void OnData(byte[] bytes, bool b) {
      parent.HandleData(bytes, b);
    }

    public override void OnFault(EngineException exc) {
      parent.HandleFault(exc);
    }

    public override void OnConnected() {
      parent.HandleConnected();
    }

    public override void OnReceive(int i, byte[] bytes) {
      parent.HandleTransfer(i, bytes);
    }
  }
}
