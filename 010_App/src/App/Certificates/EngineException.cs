/*
 * The engine's exception: a message with an int code. Codes 1000-1036 are SSH errors, 201 a
 * timeout, 301 an interrupt and 13003 a bad key-exchange state. Wrapping another exception keeps
 * it as the inner exception, and keeps its code when it is an EngineException itself.
 */
using System;

namespace App.Certificates {
  internal class EngineException : Exception {
    private int code = -1;

    public EngineException(int code, string message) : base(message) {
      this.code = code;
    }

    public EngineException(Exception inner, int code, string message) : base(message, inner) {
      this.code = code;
    }

    /// <summary>
    /// Takes the code and the message text of the wrapped exception, as kO and FormatMessage give
    /// them.
    /// </summary>
    public EngineException(Exception inner) : base(FormatMessage(inner), inner) {
      this.code = kO(inner);
    }

    public int GetCode() {
      return this.code;
    }

    public string GetDescription() {
      return this.Message;
    }

    /// <summary>
    /// The message text of any exception. An EngineException gives its description.
    /// </summary>
    public static string FormatMessage(Exception error) {
      if (error == null) return "";
      return error.Message;
    }

    /// <summary>
    /// The code of any exception: an EngineException gives its own code, a SocketException its
    /// socket error number, and every other exception -1.
    /// </summary>
    public static int kO(Exception error) {
      if (error is EngineException) return ((EngineException)error).GetCode();
      if (error is System.Net.Sockets.SocketException) return ((System.Net.Sockets.SocketException)error).ErrorCode;
      return -1;
    }
  }
}
