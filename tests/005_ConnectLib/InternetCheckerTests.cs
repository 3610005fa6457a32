using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class InternetCheckerTests
    {
        /// <summary>
        /// The machine's own answer, read from the kernel: an IPv4 default route through a gateway on an interface
        /// that is up and is not loopback.
        /// </summary>
        private static bool HasDefaultGateway()
        {
            return File.ReadAllLines("/proc/net/route").Skip(1)
                .Select(line => line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(f => f[1] == "00000000" && f[2] != "00000000" && f[0] != "lo"
                    && File.ReadAllText("/sys/class/net/" + f[0] + "/operstate").Trim() == "up");
        }

        [Fact]
        public void CheckConnection_FollowsTheMachinesNetworkState()
        {
            Assert.Equal(HasDefaultGateway(), new ConnectLib.InternetChecker().CheckConnection("any text"));
        }
    }
}
