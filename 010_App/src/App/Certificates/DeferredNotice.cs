/*
 * Holds at most one pending notification for a ChannelBase so it can be raised later. Each Set
 * call overwrites any earlier event code, message and exception, Flush raises the stored one, and
 * IsEmpty reports whether code 0, meaning none, is current.
 */
namespace App.Certificates {
  internal sealed class DeferredNotice {
    private ChannelBase parent;
    private int pendingEvent = 0; //0-none
    private EngineException exc = null;
    private string message = null;

    internal DeferredNotice(ChannelBase parent) {
      this.parent = parent;
    }

    internal void SetFailure(EngineException exc) {
      pendingEvent = 4;
      this.exc = exc;
    }

    internal void SetMessage(string str, EngineException exc) {
      pendingEvent = 7;
      this.message = str;
      this.exc = exc;
    }

    internal void SetAbort(EngineException exc) {
      pendingEvent = 5;
      this.exc = exc;
    }

    internal void Flush() {
      // Code 0 matches no case, so Flush on an empty notice raises nothing and just leaves the
      // code at 0.
      switch (pendingEvent) {
        case 4: parent.RaiseFailure(exc); break;
        case 7: parent.RaiseMessage(message, exc); break;
        case 5: parent.RaiseAbort(exc); break;
      }
      pendingEvent = 0;
    }

    internal bool IsEmpty() {
      return (pendingEvent == 0);
    }
  }
}
