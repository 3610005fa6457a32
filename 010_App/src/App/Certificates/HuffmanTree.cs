/*
 * Computes length-limited canonical Huffman codes from symbol frequencies and writes symbols
 * through an attached BitWriter. BuildTree merges nodes from a MinHeap into a tree and reads code
 * lengths from leaf depths. It then caps them at MaxBits with rebalancing and assigns canonical
 * codes, storing them bit-reversed. Frequencies must be filled before BuildTree, and AttachWriter
 * must come before WriteSymbol.
 */
namespace App.Certificates
{
    internal class HuffmanTree
    {
        public short[] Frequencies;

        public short[] Codes;

        public byte[] CodeLengths;

        /// <summary>
        /// Bit reversal of every 4-bit value, e.g. 1 (0001) maps to 8 (1000); entries 4..15 come
        /// from 0..3 by adding the reversed high bits.
        /// </summary>
        private static byte[] ReversedNibbles;

        static HuffmanTree()
        {
            ReversedNibbles = null;
            ReversedNibbles = new byte[16];
            ReversedNibbles[0] = 0;
            ReversedNibbles[1] = 8;
            ReversedNibbles[2] = 4;
            ReversedNibbles[3] = 12;
            for (int i = 0; i < 4; i++)
            {
                ReversedNibbles[4 + i] = (byte)((ReversedNibbles[i] + 2) & 0xF);
                ReversedNibbles[8 + i] = (byte)((ReversedNibbles[i] + 1) & 0xF);
                ReversedNibbles[12 + i] = (byte)((ReversedNibbles[i] + 3) & 0xF);
            }
        }

        /// <summary>
        /// Reverses the low 16 bits by swapping nibble positions and reversing each nibble, so a
        /// left-aligned code ends up with its first bit in bit 0; 0x8000 becomes 1.
        /// </summary>
        public static short ReverseBits(int value)
        {
            return (short)((ReversedNibbles[value & 0xF] << 12) | (ReversedNibbles[(value >> 4) & 0xF] << 8) | (ReversedNibbles[(value >> 8) & 0xF] << 4) | (ReversedNibbles[value >> 12] & 0xF));
        }

        public byte MaxBits = 15;

        private BitWriter writer = null;

        public HuffmanTree(int size, int maxBits)
        {
            MaxBits = (byte)maxBits;
            Frequencies = new short[size];
            Codes = new short[size];
            CodeLengths = new byte[size];
            for (int i = 0; i < size; i++)
            {
                Frequencies[i] = 0;
                Codes[i] = 0;
                CodeLengths[i] = 0;
            }
        }

        public void BuildTree()
        {
            try
            {
                HuffmanNode node = CreateTree(Frequencies);
                node.AssignCodeLengths(CodeLengths, 0);
                short[] counts = LimitCodeLengths(CodeLengths);
                AssignCodes(CodeLengths, counts);
            }
            catch (EngineException ex)
            {
                // Code 132 means fewer than two symbols had a nonzero frequency, so a one-symbol
                // code is used instead; other failures propagate.
                if (ex.GetCode() != 132)
                {
                    throw ex;
                }
                MarkSingleSymbol();
            }
        }

        public void AttachWriter(BitWriter bitWriter)
        {
            writer = bitWriter;
        }

        public void WriteSymbol(int symbol)
        {
            writer.Q(Codes[symbol], CodeLengths[symbol]);
        }

        /// <summary>
        /// Returns one past the last symbol with a nonzero length, and at least 1, as used for the
        /// header counts.
        /// </summary>
        public int CodeCount()
        {
            int i = CodeLengths.Length - 1;
            while (CodeLengths[i] == 0 && i > 0)
            {
                i--;
            }
            return i + 1;
        }

        /// <summary>
        /// Repeatedly merges the two lightest nodes until a single root remains.
        /// </summary>
        private HuffmanNode CreateTree(short[] frequencies)
        {
            MinHeap heap = new MinHeap(frequencies, frequencies.Length);
            while (heap.Count > 1)
            {
                HuffmanNode left = heap.ExtractMin();
                HuffmanNode right = heap.ExtractMin();
                heap.Insert(new HuffmanNode(left, right));
            }
            return heap.ExtractMin();
        }

        /// <summary>
        /// Moves codes from the deepest nonempty level below MaxBits one level deeper, each move
        /// subtracting 1 &lt;&lt; (MaxBits - level) from overflow, until overflow is no longer
        /// positive. A negative remainder is split between the last two levels. Lengths are then
        /// reassigned by frequency: the rarest symbols, extracted first from a fresh heap, get the
        /// longest lengths.
        /// </summary>
        private void RebalanceLengths(byte[] lengths, short[] counts, int overflow)
        {
            int num = MaxBits;
            do
            {
                while (counts[--num] == 0)
                {
                }
                do
                {
                    counts[num]--;
                    counts[num + 1]++;
                    overflow -= 1 << (MaxBits - num);
                    num++;
                }
                while (overflow > 0 && num < MaxBits);
            }
            while (overflow > 0);
            if (overflow < 0)
            {
                counts[MaxBits] = (short)(counts[MaxBits] + overflow / 2);
                counts[MaxBits - 1] = (short)(counts[MaxBits - 1] - overflow / 2);
            }
            try
            {
                MinHeap heap = new MinHeap(Frequencies, Frequencies.Length);
                for (int num2 = MaxBits; num2 >= 1; num2--)
                {
                    int num3 = 0;
                    while (num3 < counts[num2])
                    {
                        lengths[heap.ExtractMin().Symbol] = (byte)num2;
                        num3++;
                    }
                }
            }
            catch (EngineException ex)
            {
                if (ex.GetCode() == 132)
                {
                    throw new EngineException(199, "Unexpected trivial heap.");
                }
                throw ex;
            }
        }

        /// <summary>
        /// Walks the over-long lengths from the deepest up to MaxBits + 1, halving a carried count
        /// at each level (it must be even) and adding the carry plus that level's count to the
        /// total.
        /// </summary>
        private int CountOverflow(byte[] overflowCounts)
        {
            int num = 0;
            int num2 = 0;
            int num3 = MaxBits + 100 - 1;
            while (num3 >= MaxBits + 1)
            {
                if (num2 % 2 != 0)
                {
                    throw new EngineException(199, "Uneven overflow.");
                }
                num2 /= 2;
                num += overflowCounts[num3] + num2;
                num2 += overflowCounts[num3];
                num3--;
            }
            return num;
        }

        /// <summary>
        /// Clamps each length above MaxBits to MaxBits, tallying the original lengths, and returns
        /// the number of symbols per length with index 0 counting unused ones; rebalancing runs
        /// only if something was clamped.
        /// </summary>
        private short[] LimitCodeLengths(byte[] lengths)
        {
            byte[] array = new byte[MaxBits + 100];
            for (int i = 0; i < MaxBits + 100; i++)
            {
                array[i] = 0;
            }
            bool flag = false;
            short[] array2 = new short[MaxBits + 1];
            for (int i = 0; i <= MaxBits; i++)
            {
                array2[i] = 0;
            }
            for (int i = 0; i < lengths.Length; i++)
            {
                if (lengths[i] > MaxBits)
                {
                    array[lengths[i]]++;
                    lengths[i] = MaxBits;
                    flag = true;
                }
                array2[lengths[i]]++;
            }
            if (flag)
            {
                RebalanceLengths(lengths, array2, CountOverflow(array));
            }
            return array2;
        }

        /// <summary>
        /// Assigns canonical codes: array[i] starts at the first code of length i, left-aligned in
        /// 16 bits, and symbols in index order take successive codes. The lengths must form a
        /// complete code, so the sum must reach exactly 65536. Example: one length-1 and two
        /// length-2 codes give 0, 0x8000 and 0xC000, which are stored reversed as 0, 1 and 3.
        /// </summary>
        private void AssignCodes(byte[] lengths, short[] counts)
        {
            int num = 0;
            counts[0] = 0;
            int[] array = new int[MaxBits + 1];
            int i = 1;
            while (i <= MaxBits)
            {
                array[i] = num;
                num += counts[i] << 16 - i;
                i++;
            }
            if (num != 65536)
            {
                throw new EngineException(199, "Codes do not add up");
            }
            int j = 0;
            while (j < lengths.Length)
            {
                if (lengths[j] != 0)
                {
                    Codes[j] = ReverseBits(array[lengths[j]]);
                    array[lengths[j]] += 1 << 16 - lengths[j];
                }
                j++;
            }
        }

        /// <summary>
        /// Gives the first used symbol length 1 and leaves its code 0; if no symbol is used,
        /// nothing changes.
        /// </summary>
        private void MarkSingleSymbol()
        {
            int i;
            for (i = 0; i < Frequencies.Length && Frequencies[i] == 0; i++)
            {
            }
            if (i != Frequencies.Length)
            {
                CodeLengths[i] = 1;
            }
        }
    }
}
