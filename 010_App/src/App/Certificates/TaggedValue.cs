/*
 * Thrown when a platform (CryptoAPI) call fails: the system error code with its message. Signing
 * catches it to retry through the platform key handle.
 */
using System;

namespace App.Certificates {
  internal sealed class TaggedValue : Exception {
    private int code;

    public TaggedValue(int code, string message) : base(message) {
      this.code = code;
    }
  }
}
