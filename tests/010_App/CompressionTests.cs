using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using App.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SSH "zlib" compression of the 010 engine: DeflateCompressor driven as SshSessionBase.SendPacket
    /// drives it (one compressor for the whole session, every packet flushed), and Inflater as the session's
    /// receive loop drives it.
    /// </summary>
    public class CompressionTests
    {
        private static readonly byte[][] Packets =
        {
            Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("ls -la /home/user\n", 500))),
            new byte[0],
            new byte[] { 94, 0, 0, 0, 0 },
            Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("drwxr-xr-x 2 user user 4096 .\n", 300)))
        };

        private static byte[] Deflate(DeflateCompressor compressor, byte[] packet)
        {
            byte[] buffer = new byte[65536];
            int compressed = 0;
            compressor.SetInput(packet, 0, packet.Length);
            do
            {
                compressor.Deflate();
                compressed += compressor.Write(buffer, compressed, buffer.Length - compressed);
            } while (!compressor.NeedsInput());
            compressed += compressor.Finish(buffer, compressed, buffer.Length - compressed);
            return buffer.Take(compressed).ToArray();
        }

        private static byte[] Inflate(Inflater inflater, byte[] data)
        {
            byte[] buffer = new byte[65536];
            int inflated = 0;
            inflater.SetInput(data, 0, data.Length);
            do
            {
                inflated += inflater.Inflate(buffer, inflated, buffer.Length - inflated);
            } while (inflater.GetRemainingInput() > 0);
            return buffer.Take(inflated).ToArray();
        }

        [Fact]
        public void EveryDeflatedPacketInflatesOnItsOwn()
        {
            DeflateCompressor compressor = new DeflateCompressor();
            Inflater inflater = new Inflater();
            foreach (byte[] packet in Packets)
            {
                byte[] compressed = Deflate(compressor, packet);
                Assert.True(packet.Length < 100 || compressed.Length < packet.Length / 4);
                Assert.Equal(packet, Inflate(inflater, compressed));
            }
            // A packet larger than the room left in the window, sent while less than 32768 bytes lie
            // behind the compress position; the window slides with input still waiting.
            byte[] large = new byte[60000];
            new Random(1).NextBytes(large);
            Assert.Equal(large, Inflate(inflater, Deflate(compressor, large)));
        }

        [Fact]
        public void DeflateInteroperatesWithTheFrameworkBothWays()
        {
            byte[] plain = Packets.SelectMany(p => p).ToArray();
            DeflateCompressor compressor = new DeflateCompressor();
            byte[] session = Packets.SelectMany(p => Deflate(compressor, p)).ToArray();
            MemoryStream read = new MemoryStream();
            using (DeflateStream stream = new DeflateStream(new MemoryStream(session), CompressionMode.Decompress))
            {
                byte[] buffer = new byte[4096];
                int count;
                while (read.Length < plain.Length && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    read.Write(buffer, 0, count);
                }
            }
            Assert.Equal(plain, read.ToArray());

            MemoryStream framework = new MemoryStream();
            using (DeflateStream stream = new DeflateStream(framework, CompressionMode.Compress, true))
            {
                stream.Write(plain, 0, plain.Length);
            }
            Assert.Equal(plain, Inflate(new Inflater(), framework.ToArray()));
        }
    }
}
