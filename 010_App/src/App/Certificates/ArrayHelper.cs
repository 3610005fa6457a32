/*
 * Java's System.arraycopy and System.currentTimeMillis.
 */
using System;

namespace App.Certificates {
  internal sealed class ArrayHelper {
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static void Copy(Array source, int sourceIndex, Array destination, int destinationIndex, int count) {
      Array.Copy(source, sourceIndex, destination, destinationIndex, count);
    }

    /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
    public static long GetTimeMillis() {
      return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
    }
  }
}
