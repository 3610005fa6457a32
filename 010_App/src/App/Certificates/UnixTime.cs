/*
 * Unix time to .NET ticks.
 */
namespace App.Certificates {
  internal sealed class UnixTime {
    private const long EpochTicks = 621355968000000000L;

    /// <summary>The ticks of the moment the given seconds after 1970-01-01 UTC, for new DateTime(...).</summary>
    public static long kh(long seconds) {
      return EpochTicks + seconds * 10000000L;
    }
  }
}
