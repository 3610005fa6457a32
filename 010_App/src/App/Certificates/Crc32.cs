/*
 * Computes a running 32-bit table-driven checksum over bytes fed in one at a time or as ranges of
 * a buffer. All instances share a 256-entry lookup table of fixed constants, which is filled when
 * the class is first used and filled again by each constructor. Each instance keeps its own
 * running value in crc. Every update call inverts crc with XorMask, folds the bytes in by indexing
 * the table with the low byte and shifting right by 8, then inverts it back. So between calls crc
 * always holds the finished checksum, calls can be chained in any mix, and GetCrc and GetCrcBytes
 * read it without changing it.
 */
namespace App.Certificates
{
    /// <summary>
    /// Each instance holds one running checksum; instances share the lookup table and XorMask but
    /// not crc.
    /// </summary>
    internal sealed class Crc32 : ChecksumBase
    {
        // Fields
        internal static uint XorMask = 0xffffffff;
        /// <summary>
        /// Running checksum, stored in its finished (re-inverted) form; it starts at 0 for each
        /// instance, so a fresh instance reports 0 until bytes are fed in.
        /// </summary>
        private uint crc = 0;
        /// <summary>
        /// Lookup table shared by every instance, indexed by a byte value 0..255; only InitTable
        /// writes to it.
        /// </summary>
        private static uint[] table = new uint[0x100];

        // Methods
        static Crc32()
        {
            // Runs once before the class is first used, so the table is filled before any static
            // or instance member reads it.
            InitTable();
        }

        public Crc32()
        {
            // Refills the shared table from index 0 with the same constants, so entries are
            // overwritten in place rather than appended, and running instances keep seeing
            // identical values.
            InitTable();
        }

        /// <summary>
        /// Fills all 256 entries with fixed constants in index order; each entry is what the update
        /// step XORs in for the matching low byte.
        /// </summary>
        private static void InitTable()
        {
            // num walks 0..255; there are exactly 256 assignments below, one per slot, so the
            // array bounds are never exceeded.
            int num = 0;
            table[num++] = 0;
            table[num++] = 0x77073096;
            table[num++] = 0xee0e612c;
            table[num++] = 0x990951ba;
            table[num++] = 0x76dc419;
            table[num++] = 0x706af48f;
            table[num++] = 0xe963a535;
            table[num++] = 0x9e6495a3;
            table[num++] = 0xedb8832;
            table[num++] = 0x79dcb8a4;
            table[num++] = 0xe0d5e91e;
            table[num++] = 0x97d2d988;
            table[num++] = 0x9b64c2b;
            table[num++] = 0x7eb17cbd;
            table[num++] = 0xe7b82d07;
            table[num++] = 0x90bf1d91;
            table[num++] = 0x1db71064;
            table[num++] = 0x6ab020f2;
            table[num++] = 0xf3b97148;
            table[num++] = 0x84be41de;
            table[num++] = 0x1adad47d;
            table[num++] = 0x6ddde4eb;
            table[num++] = 0xf4d4b551;
            table[num++] = 0x83d385c7;
            table[num++] = 0x136c9856;
            table[num++] = 0x646ba8c0;
            table[num++] = 0xfd62f97a;
            table[num++] = 0x8a65c9ec;
            table[num++] = 0x14015c4f;
            table[num++] = 0x63066cd9;
            table[num++] = 0xfa0f3d63;
            table[num++] = 0x8d080df5;
            table[num++] = 0x3b6e20c8;
            table[num++] = 0x4c69105e;
            table[num++] = 0xd56041e4;
            table[num++] = 0xa2677172;
            table[num++] = 0x3c03e4d1;
            table[num++] = 0x4b04d447;
            table[num++] = 0xd20d85fd;
            table[num++] = 0xa50ab56b;
            table[num++] = 0x35b5a8fa;
            table[num++] = 0x42b2986c;
            table[num++] = 0xdbbbc9d6;
            table[num++] = 0xacbcf940;
            table[num++] = 0x32d86ce3;
            table[num++] = 0x45df5c75;
            table[num++] = 0xdcd60dcf;
            table[num++] = 0xabd13d59;
            table[num++] = 0x26d930ac;
            table[num++] = 0x51de003a;
            table[num++] = 0xc8d75180;
            table[num++] = 0xbfd06116;
            table[num++] = 0x21b4f4b5;
            table[num++] = 0x56b3c423;
            table[num++] = 0xcfba9599;
            table[num++] = 0xb8bda50f;
            table[num++] = 0x2802b89e;
            table[num++] = 0x5f058808;
            table[num++] = 0xc60cd9b2;
            table[num++] = 0xb10be924;
            table[num++] = 0x2f6f7c87;
            table[num++] = 0x58684c11;
            table[num++] = 0xc1611dab;
            table[num++] = 0xb6662d3d;
            table[num++] = 0x76dc4190;
            table[num++] = 0x1db7106;
            table[num++] = 0x98d220bc;
            table[num++] = 0xefd5102a;
            table[num++] = 0x71b18589;
            table[num++] = 0x6b6b51f;
            table[num++] = 0x9fbfe4a5;
            table[num++] = 0xe8b8d433;
            table[num++] = 0x7807c9a2;
            table[num++] = 0xf00f934;
            table[num++] = 0x9609a88e;
            table[num++] = 0xe10e9818;
            table[num++] = 0x7f6a0dbb;
            table[num++] = 0x86d3d2d;
            table[num++] = 0x91646c97;
            table[num++] = 0xe6635c01;
            table[num++] = 0x6b6b51f4;
            table[num++] = 0x1c6c6162;
            table[num++] = 0x856530d8;
            table[num++] = 0xf262004e;
            table[num++] = 0x6c0695ed;
            table[num++] = 0x1b01a57b;
            table[num++] = 0x8208f4c1;
            table[num++] = 0xf50fc457;
            table[num++] = 0x65b0d9c6;
            table[num++] = 0x12b7e950;
            table[num++] = 0x8bbeb8ea;
            table[num++] = 0xfcb9887c;
            table[num++] = 0x62dd1ddf;
            table[num++] = 0x15da2d49;
            table[num++] = 0x8cd37cf3;
            table[num++] = 0xfbd44c65;
            table[num++] = 0x4db26158;
            table[num++] = 0x3ab551ce;
            table[num++] = 0xa3bc0074;
            table[num++] = 0xd4bb30e2;
            table[num++] = 0x4adfa541;
            table[num++] = 0x3dd895d7;
            table[num++] = 0xa4d1c46d;
            table[num++] = 0xd3d6f4fb;
            table[num++] = 0x4369e96a;
            table[num++] = 0x346ed9fc;
            table[num++] = 0xad678846;
            table[num++] = 0xda60b8d0;
            table[num++] = 0x44042d73;
            table[num++] = 0x33031de5;
            table[num++] = 0xaa0a4c5f;
            table[num++] = 0xdd0d7cc9;
            table[num++] = 0x5005713c;
            table[num++] = 0x270241aa;
            table[num++] = 0xbe0b1010;
            table[num++] = 0xc90c2086;
            table[num++] = 0x5768b525;
            table[num++] = 0x206f85b3;
            table[num++] = 0xb966d409;
            table[num++] = 0xce61e49f;
            table[num++] = 0x5edef90e;
            table[num++] = 0x29d9c998;
            table[num++] = 0xb0d09822;
            table[num++] = 0xc7d7a8b4;
            table[num++] = 0x59b33d17;
            table[num++] = 0x2eb40d81;
            table[num++] = 0xb7bd5c3b;
            table[num++] = 0xc0ba6cad;
            table[num++] = 0xedb88320;
            table[num++] = 0x9abfb3b6;
            table[num++] = 0x3b6e20c;
            table[num++] = 0x74b1d29a;
            table[num++] = 0xead54739;
            table[num++] = 0x9dd277af;
            table[num++] = 0x4db2615;
            table[num++] = 0x73dc1683;
            table[num++] = 0xe3630b12;
            table[num++] = 0x94643b84;
            table[num++] = 0xd6d6a3e;
            table[num++] = 0x7a6a5aa8;
            table[num++] = 0xe40ecf0b;
            table[num++] = 0x9309ff9d;
            table[num++] = 0xa00ae27;
            table[num++] = 0x7d079eb1;
            table[num++] = 0xf00f9344;
            table[num++] = 0x8708a3d2;
            table[num++] = 0x1e01f268;
            table[num++] = 0x6906c2fe;
            table[num++] = 0xf762575d;
            table[num++] = 0x806567cb;
            table[num++] = 0x196c3671;
            table[num++] = 0x6e6b06e7;
            table[num++] = 0xfed41b76;
            table[num++] = 0x89d32be0;
            table[num++] = 0x10da7a5a;
            table[num++] = 0x67dd4acc;
            table[num++] = 0xf9b9df6f;
            table[num++] = 0x8ebeeff9;
            table[num++] = 0x17b7be43;
            table[num++] = 0x60b08ed5;
            table[num++] = 0xd6d6a3e8;
            table[num++] = 0xa1d1937e;
            table[num++] = 0x38d8c2c4;
            table[num++] = 0x4fdff252;
            table[num++] = 0xd1bb67f1;
            table[num++] = 0xa6bc5767;
            table[num++] = 0x3fb506dd;
            table[num++] = 0x48b2364b;
            table[num++] = 0xd80d2bda;
            table[num++] = 0xaf0a1b4c;
            table[num++] = 0x36034af6;
            table[num++] = 0x41047a60;
            table[num++] = 0xdf60efc3;
            table[num++] = 0xa867df55;
            table[num++] = 0x316e8eef;
            table[num++] = 0x4669be79;
            table[num++] = 0xcb61b38c;
            table[num++] = 0xbc66831a;
            table[num++] = 0x256fd2a0;
            table[num++] = 0x5268e236;
            table[num++] = 0xcc0c7795;
            table[num++] = 0xbb0b4703;
            table[num++] = 0x220216b9;
            table[num++] = 0x5505262f;
            table[num++] = 0xc5ba3bbe;
            table[num++] = 0xb2bd0b28;
            table[num++] = 0x2bb45a92;
            table[num++] = 0x5cb36a04;
            table[num++] = 0xc2d7ffa7;
            table[num++] = 0xb5d0cf31;
            table[num++] = 0x2cd99e8b;
            table[num++] = 0x5bdeae1d;
            table[num++] = 0x9b64c2b0;
            table[num++] = 0xec63f226;
            table[num++] = 0x756aa39c;
            table[num++] = 0x26d930a;
            table[num++] = 0x9c0906a9;
            table[num++] = 0xeb0e363f;
            table[num++] = 0x72076785;
            table[num++] = 0x5005713;
            table[num++] = 0x95bf4a82;
            table[num++] = 0xe2b87a14;
            table[num++] = 0x7bb12bae;
            table[num++] = 0xcb61b38;
            table[num++] = 0x92d28e9b;
            table[num++] = 0xe5d5be0d;
            table[num++] = 0x7cdcefb7;
            table[num++] = 0xbdbdf21;
            table[num++] = 0x86d3d2d4;
            table[num++] = 0xf1d4e242;
            table[num++] = 0x68ddb3f8;
            table[num++] = 0x1fda836e;
            table[num++] = 0x81be16cd;
            table[num++] = 0xf6b9265b;
            table[num++] = 0x6fb077e1;
            table[num++] = 0x18b74777;
            table[num++] = 0x88085ae6;
            table[num++] = 0xff0f6a70;
            table[num++] = 0x66063bca;
            table[num++] = 0x11010b5c;
            table[num++] = 0x8f659eff;
            table[num++] = 0xf862ae69;
            table[num++] = 0x616bffd3;
            table[num++] = 0x166ccf45;
            table[num++] = 0xa00ae278;
            table[num++] = 0xd70dd2ee;
            table[num++] = 0x4e048354;
            table[num++] = 0x3903b3c2;
            table[num++] = 0xa7672661;
            table[num++] = 0xd06016f7;
            table[num++] = 0x4969474d;
            table[num++] = 0x3e6e77db;
            table[num++] = 0xaed16a4a;
            table[num++] = 0xd9d65adc;
            table[num++] = 0x40df0b66;
            table[num++] = 0x37d83bf0;
            table[num++] = 0xa9bcae53;
            table[num++] = 0xdebb9ec5;
            table[num++] = 0x47b2cf7f;
            table[num++] = 0x30b5ffe9;
            table[num++] = 0xbdbdf21c;
            table[num++] = 0xcabac28a;
            table[num++] = 0x53b39330;
            table[num++] = 0x24b4a3a6;
            table[num++] = 0xbad03605;
            table[num++] = 0xcdd70693;
            table[num++] = 0x54de5729;
            table[num++] = 0x23d967bf;
            table[num++] = 0xb3667a2e;
            table[num++] = 0xc4614ab8;
            table[num++] = 0x5d681b02;
            table[num++] = 0x2a6f2b94;
            table[num++] = 0xb40bbe37;
            table[num++] = 0xc30c8ea1;
            table[num++] = 0x5a05df1b;
            table[num++] = 0x2d02ef8d;
        }

        public long GetCrc()
        {
            // The uint is widened to long, so the result is always in 0..0xFFFFFFFF and never
            // negative.
            return this.crc;
        }

        /// <summary>
        /// Folds one byte into the checksum; value is an int but only its low 8 bits count, so
        /// 0x141 and 0x41 give the same result.
        /// </summary>
        public void UpdateByte(int value)
        {
            // Inverting on entry undoes the inversion stored at the end of the previous call,
            // giving back the raw register the table step works on.
            this.crc = this.crc ^ XorMask;
            // The index is the low byte of crc XOR value, and the table entry is XORed with crc
            // shifted right by 8. For example, a fresh instance fed 0 has register 0xFFFFFFFF
            // here, so the index is 0xFF and the register becomes table[0xFF] ^ 0x00FFFFFF.
            this.crc = table[(((int)(this.crc ^ ((uint)value))) & 0xff)] ^ (this.crc >> 8);
            // Inverting again leaves crc holding the finished checksum, so GetCrc can be called
            // between any two updates.
            this.crc = this.crc ^ XorMask;
        }

        /// <summary>
        /// Folds count bytes of buffer, starting at offset, into the checksum; the range is not
        /// checked before the loop starts.
        /// </summary>
        public void Update(byte[] buffer, int offset, int count)
        {
            // Same per-byte step as UpdateByte, but the inversion is done once around the whole
            // range, so feeding bytes one by one through UpdateByte or as one range gives the same
            // crc.
            this.crc = this.crc ^ XorMask;
            // count is decremented before the test, so exactly count bytes from buffer[offset]
            // onward are read; a count of 0 or less reads nothing, and the two inversions cancel,
            // leaving crc unchanged.
            while ((count = count - 1) >= 0)
            {
                // Masking the shifted value with 0xFFFFFF has no extra effect, since shifting a
                // uint right by 8 already clears the top byte. If offset + count runs past the
                // buffer, the index exception leaves crc in its inverted working form, because the
                // closing inversion is skipped.
                this.crc = table[(((int)this.crc ^ buffer[offset++]) & 0xff)] ^ ((this.crc >> 8) & 0xffffff);
            }
            this.crc = this.crc ^ XorMask;
        }

        /// <summary>
        /// Returns the checksum as four bytes, most significant first, in a new array on each call.
        /// </summary>
        public byte[] GetCrcBytes()
        {
            // Reads the finished checksum; because it is never negative, the shifts below bring in
            // no sign bits.
            long crc = this.GetCrc();
            byte[] buffer = new byte[4];
            // Writes the most significant byte first: i = 0 takes bits 24..31 and i = 3 takes bits
            // 0..7.
            for (int i = 0; i < 4; i++)
            {
                // Example: a crc of 0x12345678 yields the bytes 0x12, 0x34, 0x56, 0x78.
                buffer[i] = (byte)((crc >> (24 - (8 * i))) & 0xff);
            }
            return buffer;
        }
    }
}
