/*
 * Compresses buffered input into DEFLATE blocks by LZ77 matching over a window held in afs, with
 * aft as the current scan position. Each three-byte sequence is hashed into HashHead, which keeps
 * the latest position for each hash, and HashPrev links each position to the previous one with the
 * same hash. FindLongestMatch walks that chain to earlier candidates within 32768 bytes.
 * DeflateBlock feeds literals and matches to BlockEncoder with one step of lazy matching, Flush
 * encodes the final bytes, and Write drives filling, block output and the end of the stream.
 */
using System;

namespace App.Certificates
{
    internal sealed class DeflateCompressor : CompressorBase
    {
        internal BlockEncoder BlockEncoder;

        internal int MaxMatch;

        /// <summary>
        /// Indexed by the 14-bit hash value, so it needs WindowSize entries.
        /// </summary>
        internal short[] HashHead;

        /// <summary>
        /// Indexed by window position, one entry per byte of afs.
        /// </summary>
        internal short[] HashPrev;

        internal int MatchLength;

        internal int MatchPosition;

        /// <summary>
        /// Mixes three bytes into 14 bits; bytes 1, 2, 3 give 64 ^ 16 ^ 3 = 83.
        /// </summary>
        private int Hash(int first, int second, int third)
        {
            return ((first << 6) ^ (second << 3) ^ third) & 16383;
        }

        /// <summary>
        /// Pushes position onto the front of its hash chain, linking it to the previous head.
        /// </summary>
        private void InsertHash(int first, int second, int third, int position)
        {
            int num = ((first << 6) ^ (second << 3) ^ third) & 16383;
            short num2 = HashHead[num];
            HashHead[num] = (short)position;
            HashPrev[position] = num2;
        }

        /// <summary>
        /// Rebases stored positions after the window moved down by offset: heads older than offset
        /// become empty, the others shift down, and the links for positions offset..aft move to
        /// their new indices. Entries reading 65535 after masking are treated as chain ends.
        /// </summary>
        private void SlideHashes(int offset)
        {
            int num = 0;
            while (num < WindowSize)
            {
                int num2 = HashHead[num] & 0xFFFF;
                if (num2 != 65535)
                {
                    if (num2 < offset)
                    {
                        HashHead[num] = CompressorBase.s;
                    }
                    else
                    {
                        HashHead[num] -= (short)offset;
                    }
                }
                num++;
            }
            num = offset;
            while (num < aft)
            {
                int num2 = HashPrev[num] & 0xFFFF;
                if (num2 == 65535 || num2 < offset)
                {
                    HashPrev[num - offset] = CompressorBase.s;
                }
                else
                {
                    HashPrev[num - offset] = (short)(num2 - offset);
                }
                num++;
            }
        }

        private int[] ChainLengths = new int[6];

        internal int MaxChainLength = 80;

        public DeflateCompressor()
        {
            ChainLengths[0] = 6;
            ChainLengths[1] = 20;
            ChainLengths[2] = 45;
            ChainLengths[3] = 80;
            ChainLengths[4] = 200;
            ChainLengths[5] = 1000;
            BlockEncoder = new BlockEncoder();
            afw = new BitWriter();
            base.w = 0;
            afv = 0L;
            afs = new byte[65535];
            aft = 0;
            base.J = 0;
            HashHead = new short[WindowSize];
            int num = 0;
            while (num < WindowSize)
            {
                HashHead[num] = CompressorBase.s;
                num++;
            }
            HashPrev = new short[65535];
            num = 0;
            while (num < 65535)
            {
                HashPrev[num] = CompressorBase.s;
                num++;
            }
            Reset();
        }

        public override void Reset()
        {
            base.Reset();
            BlockEncoder.Reset();
            int num = 0;
            while (num < WindowSize)
            {
                HashHead[num] = CompressorBase.s;
                num++;
            }
            num = 0;
            while (num < 65535)
            {
                HashPrev[num] = CompressorBase.s;
                num++;
            }
        }

        /// <summary>
        /// Walks the chain for hashIndex, looking for a match at aft + offset that is longer than
        /// MatchLength, and updates MatchLength and MatchPosition only when one is strictly longer.
        /// It stops at a chain end, at a candidate more than 32768 bytes back, on reaching
        /// MaxMatch, or when the MaxChainLength budget runs out, and in that last case it cuts the
        /// chain at the current candidate.
        /// </summary>
        private void FindLongestMatch(int hashIndex, int offset)
        {
            int num = MaxChainLength;
            int num2 = HashHead[hashIndex] & 0xFFFF;
            int num3 = aft + offset;
            while (num2 != 65535 && num2 >= num3 - 32768 && num-- > 0)
            {
                // Compares the byte just past the current best first; a candidate that differs
                // there cannot be longer.
                if (afs[num2 + MatchLength] == afs[num3 + MatchLength])
                {
                    int num4 = 0;
                    while (num4 < MaxMatch && afs[num2 + num4] == afs[num3 + num4])
                    {
                        num4++;
                    }
                    if (num4 > MatchLength)
                    {
                        MatchLength = num4;
                        MatchPosition = num2;
                        if (num4 == MaxMatch)
                        {
                            return;
                        }
                    }
                }
                if (--num == 0)
                {
                    HashPrev[num2] = CompressorBase.s;
                    return;
                }
                num2 = HashPrev[num2] & 0xFFFF;
            }
        }

        private bool DeflateBlock(bool partial)
        {
            bool flag = false;
            int num2;
            int num3;
            int num4;
            int num5;
            // Stops early enough that the lookahead hash at aft + 3 and a full 258-byte comparison
            // starting at aft + 1 both stay inside filled data.
            int num = base.J - 257 - 2;
            MaxMatch = 258;
            while (aft < num)
            {
                num5 = Hash(afs[aft], afs[aft + 1], afs[aft + 2]);
                MatchLength = 0;
                int num6;
                if (HashHead[num5] != CompressorBase.s)
                {
                    FindLongestMatch(num5, 0);
                }
                // Lazy matching: before taking a match, check for a longer one at the next byte.
                // Because MatchLength is not reset, only a strictly longer match replaces it; e.g.
                // a 4-byte match at aft and a 6-byte one at aft + 1 emit afs[aft] as a literal,
                // then the 6-byte match from aft + 1.
                if (MatchLength > 2)
                {
                    num6 = MatchLength;
                    num5 = Hash(afs[aft + 1], afs[aft + 2], afs[aft + 3]);
                    if (HashHead[num5] != CompressorBase.s)
                    {
                        FindLongestMatch(num5, 1);
                        if (num6 < MatchLength)
                        {
                            InsertHash(afs[aft], afs[aft + 1], afs[aft + 2], aft);
                            flag = BlockEncoder.AddLiteral(afs[aft++] & byte.MaxValue);
                            if (flag)
                            {
                                return true;
                            }
                        }
                    }
                    InsertHash(afs[aft], afs[aft + 1], afs[aft + 2], aft);
                    // The distance uses aft after any literal above, so it fits whichever match
                    // survived.
                    flag = BlockEncoder.AddMatch(MatchLength, aft - MatchPosition);
                    num3 = aft + MatchLength;
                    aft++;
                    // On a full buffer aft still jumps past the match, leaving those positions
                    // unhashed.
                    if (flag)
                    {
                        aft = num3;
                        return true;
                    }
                    // Each position covered by the match joins the hash chains so later searches
                    // can reach it.
                    while (aft < num3)
                    {
                        num2 = ((afs[aft] << 6) ^ (afs[aft + 1] << 3) ^ afs[aft + 2]) & 16383;
                        num4 = HashHead[num2];
                        HashHead[num2] = (short)aft;
                        HashPrev[aft] = (short)num4;
                        aft++;
                    }
                    continue;
                }
                num2 = ((afs[aft] << 6) ^ (afs[aft + 1] << 3) ^ afs[aft + 2]) & 16383;
                num4 = HashHead[num2];
                HashHead[num2] = (short)aft;
                HashPrev[aft] = (short)num4;
                flag = BlockEncoder.AddLiteral(afs[aft++] & byte.MaxValue);
                if (flag)
                {
                    return true;
                }
            }
            // A partial pass leaves the last 259 bytes for a later call; otherwise Flush encodes
            // the tail now and the call reports true.
            if (partial)
            {
                return false;
            }
            Flush();
            return true;
        }

        /// <summary>
        /// Encodes the rest of the window: while three bytes remain it searches with MaxMatch
        /// capped to the bytes left, and the last two bytes go out as literals. It returns early
        /// when the encoder buffer fills, leaving aft short of base.J.
        /// </summary>
        private void Flush()
        {
            bool flag = true;
            int num3;
            int num4;
            while (aft < base.J - 2)
            {
                num4 = Hash(afs[aft], afs[aft + 1], afs[aft + 2]);
                MatchLength = 0;
                if (HashHead[num4] != CompressorBase.s)
                {
                    MaxMatch = ((base.J - aft >= 258) ? 258 : (base.J - aft));
                    FindLongestMatch(num4, 0);
                }
                InsertHash(afs[aft], afs[aft + 1], afs[aft + 2], aft);
                if (MatchLength >= 3)
                {
                    flag = BlockEncoder.AddMatch(MatchLength, aft - MatchPosition);
                    num3 = aft + MatchLength;
                    aft++;
                    while (aft < num3)
                    {
                        // Positions in the last two bytes cannot form a three-byte hash, so they
                        // are skipped.
                        if (aft < base.J - 2)
                        {
                            InsertHash(afs[aft], afs[aft + 1], afs[aft + 2], aft);
                        }
                        aft++;
                    }
                }
                else
                {
                    flag = BlockEncoder.AddLiteral(afs[aft++] & byte.MaxValue);
                }
                if (flag)
                {
                    return;
                }
            }
            while (aft < base.J)
            {
                flag = BlockEncoder.AddLiteral(afs[aft++] & byte.MaxValue);
                if (flag)
                {
                    break;
                }
            }
        }

        private void FillWindow()
        {
            // Before the buffer would overflow, keeps only the 32768 bytes before aft, the
            // farthest a match can reach back, moving them and everything after to the front, then
            // rebasing the hashes, aft and base.J.
            if (base.J + base.p - base.k >= 65535 && aft > 32768)
            {
                int num = aft - 32768;
                ArrayHelper.Copy(afs, num, afs, 0, base.J - num);
                SlideHashes(num);
                aft -= num;
                base.J -= num;
            }
            // Copies as many bytes from afu as fit after base.J, limited by base.p - base.k.
            int num2 = Math.Min(65535 - base.J, base.p - base.k);
            ArrayHelper.Copy(afu, base.k, afs, base.J, num2);
            base.J += num2;
            base.k += num2;
        }

        public override int Write(byte[] buffer, int offset, int count)
        {
            if (!afw.pR())
            {
                return d(buffer, offset, count);
            }
            if (base.k < base.p)
            {
                FillWindow();
            }
            // The partial pass runs only with at least 257 bytes ahead of aft; if it fills the
            // encoder, a non-final block is written and the encoder reset.
            if (aft + 257 <= base.J)
            {
                bool flag = DeflateBlock(true);
                if (flag)
                {
                    BlockEncoder.WriteBlock(afw, false);
                    BlockEncoder.Reset();
                    return d(buffer, offset, count);
                }
            }
            // When base.w is 1 or 3 the rest of the window is encoded. If Flush stopped on a full
            // buffer, a non-final block goes out and the remainder waits for a later call.
            // Otherwise the block is marked final only when base.w is 1.
            if (base.w == 1 || base.w == 3)
            {
                DeflateBlock(false);
                if (aft != base.J)
                {
                    BlockEncoder.WriteBlock(afw, false);
                    BlockEncoder.Reset();
                    return d(buffer, offset, count);
                }
                BlockEncoder.WriteBlock(afw, base.w == 1);
                BlockEncoder.Reset();
                if (base.w == 1)
                {
                    afw.pu();
                }
                base.w = ((base.w == 1) ? 2 : 0);
                return d(buffer, offset, count);
            }
            if (base.w == 2)
            {
                return d(buffer, offset, count);
            }
            return 0;
        }

        /// <summary>
        /// Hash table size; it must not drop below 16384, because hash values are masked with
        /// 16383.
        /// </summary>
        public static int WindowSize = 16384;
    }
}
