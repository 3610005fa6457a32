/*
 * Unix time to .NET ticks.
 */
namespace App.Certificates {
  internal sealed class UnixTime {
    private const long EpochTicks = 621355968000000000L;

    /// <summary>The ticks of the moment the given milliseconds after 1970-01-01 UTC, for new DateTime(...);
    /// SftpAttributes keeps its times in milliseconds.</summary>
    public static long kh(long millis) {
      return EpochTicks + millis * 10000L;
    }
  }
}
