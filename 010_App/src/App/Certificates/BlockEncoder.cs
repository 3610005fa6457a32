/*
 * Buffers the literal and match symbols of one DEFLATE block together with their frequencies, then
 * WriteBlock turns them into a block with dynamic Huffman codes. Callers add symbols with
 * AddLiteral and AddMatch until one returns true, then call WriteBlock and Reset before adding
 * more, because the buffers hold exactly 16384 entries. WriteBlock first builds codes for the
 * literal/length and distance symbols. It then run-length encodes those code lengths through
 * BlockTree and codes the result with a third tree limited to 7 bits. Only after that header do
 * the buffered symbols go out.
 */
namespace App.Certificates
{
    internal sealed class BlockEncoder
    {
        /// <summary>
        /// Order in which the DEFLATE format lists the lengths of the code-length alphabet in a
        /// block header; rarely used lengths come last so trailing zeros can be dropped.
        /// </summary>
        internal byte[] CodeLengthOrder = new byte[19];

        internal BlockTree LiteralLengthTree;

        internal BlockTree DistanceTree;

        internal HuffmanTree CodeLengthTree;

        /// <summary>
        /// Holds a literal byte, or for a match the length minus 3 (0..255); a zero in
        /// MatchDistances at the same index marks the entry as a literal.
        /// </summary>
        internal byte[] Symbols;

        /// <summary>
        /// Distances up to 32768 do not fit a positive short, so readers mask with 0xFFFF to
        /// recover them.
        /// </summary>
        internal short[] MatchDistances;

        internal int SymbolCount;

        public BlockEncoder()
        {
            CodeLengthOrder[0] = 16;
            CodeLengthOrder[1] = 17;
            CodeLengthOrder[2] = 18;
            CodeLengthOrder[3] = 0;
            CodeLengthOrder[4] = 8;
            CodeLengthOrder[5] = 7;
            CodeLengthOrder[6] = 9;
            CodeLengthOrder[7] = 6;
            CodeLengthOrder[8] = 10;
            CodeLengthOrder[9] = 5;
            CodeLengthOrder[10] = 11;
            CodeLengthOrder[11] = 4;
            CodeLengthOrder[12] = 12;
            CodeLengthOrder[13] = 3;
            CodeLengthOrder[14] = 13;
            CodeLengthOrder[15] = 2;
            CodeLengthOrder[16] = 14;
            CodeLengthOrder[17] = 1;
            CodeLengthOrder[18] = 15;
            LiteralLengthTree = new BlockTree(286, 15);
            DistanceTree = new BlockTree(30, 15);
            CodeLengthTree = new HuffmanTree(19, 7);
            Symbols = new byte[16384];
            MatchDistances = new short[16384];
            SymbolCount = 0;
        }

        public void Reset()
        {
            LiteralLengthTree = new BlockTree(286, 15);
            DistanceTree = new BlockTree(30, 15);
            CodeLengthTree = new HuffmanTree(19, 7);
            for (int i = 0; i < 16384; i++)
            {
                Symbols[i] = 0;
                MatchDistances[i] = 0;
            }
            SymbolCount = 0;
        }

        /// <summary>
        /// Maps a match length minus 3 to its length symbol, adding 4 codes for each halving while
        /// the value is 8 or more. Example: length 20 is passed as 17, halves to 8 (num 261) and
        /// again to 4 (num 265), returning 269; 255 (length 258) is special-cased to 285.
        /// </summary>
        private int LengthCode(int length)
        {
            if (length == 255)
            {
                return 285;
            }
            int num = 257;
            while (length >= 8)
            {
                num += 4;
                length >>= 1;
            }
            return num + length;
        }

        /// <summary>
        /// Maps a distance to its symbol 0..29 by shifting distance minus 1 down in steps and
        /// adding two codes per bit removed. Example: distance 1000 becomes 999, which exceeds 511,
        /// so num is 16 and 999 &gt;&gt; 8 is 3, giving 19.
        /// </summary>
        private int DistanceCode(int distance)
        {
            distance--;
            int num = 0;
            if (distance > 511)
            {
                num += 16;
                distance >>= 8;
            }
            if (distance > 31)
            {
                num += 8;
                distance >>= 4;
            }
            if (distance > 7)
            {
                num += 4;
                distance >>= 2;
            }
            if (distance > 3)
            {
                num += 2;
                distance >>= 1;
            }
            return num + distance;
        }

        public bool AddLiteral(int literal)
        {
            Symbols[SymbolCount] = (byte)literal;
            MatchDistances[SymbolCount] = 0;
            SymbolCount++;
            LiteralLengthTree.Frequencies[literal]++;
            // True means the buffer is full and the block must be written before more symbols are
            // added.
            return SymbolCount == 16384;
        }

        public bool AddMatch(int length, int distance)
        {
            Symbols[SymbolCount] = (byte)(length - 3);
            MatchDistances[SymbolCount] = (short)distance;
            SymbolCount++;
            LiteralLengthTree.Frequencies[LengthCode(length - 3)]++;
            DistanceTree.Frequencies[DistanceCode(distance)]++;
            return SymbolCount == 16384;
        }

        public void WriteBlock(BitWriter writer, bool final)
        {
            // Guarantees a code for end-of-block symbol 256, which also keeps CodeCount at 257 or
            // more for the header.
            LiteralLengthTree.Frequencies[256]++;
            ((HuffmanTree)LiteralLengthTree).BuildTree();
            ((HuffmanTree)DistanceTree).BuildTree();
            // BlockTree's own BuildTree run-length encodes the lengths just computed by the base
            // version, so these calls must follow the two above.
            LiteralLengthTree.BuildTree();
            DistanceTree.BuildTree();
            LiteralLengthTree.CountFrequencies(CodeLengthTree);
            DistanceTree.CountFrequencies(CodeLengthTree);
            CodeLengthTree.BuildTree();
            // Counts how many code-length lengths to send: one past the last nonzero entry in
            // CodeLengthOrder order, but never fewer than 4.
            int i = 4;
            for (int j = 18; j > i; j--)
            {
                if (CodeLengthTree.CodeLengths[CodeLengthOrder[j]] != 0)
                {
                    i = j + 1;
                }
            }
            // Header values passed in order: final flag, block type 2 (dynamic codes),
            // literal/length count minus 257, distance count minus 1, code-length count minus 4,
            // then 3 bits per code-length length.
            writer.Q(final ? 1 : 0, 1);
            writer.Q(2, 2);
            writer.Q(LiteralLengthTree.CodeCount() - 257, 5);
            writer.Q(DistanceTree.CodeCount() - 1, 5);
            writer.Q(i - 4, 4);
            for (int k = 0; k < i; k++)
            {
                writer.Q(CodeLengthTree.CodeLengths[CodeLengthOrder[k]], 3);
            }
            LiteralLengthTree.WriteTree(writer, CodeLengthTree);
            DistanceTree.WriteTree(writer, CodeLengthTree);
            // The trees need the writer attached before WriteSymbol is used on them.
            LiteralLengthTree.AttachWriter(writer);
            DistanceTree.AttachWriter(writer);
            for (int l = 0; l < SymbolCount; l++)
            {
                if (MatchDistances[l] == 0)
                {
                    LiteralLengthTree.WriteSymbol(Symbols[l] & 0xFF);
                    continue;
                }
                int num2 = Symbols[l] & 0xFF;
                int num3 = MatchDistances[l] & 0xFFFF;
                int num4 = LengthCode(num2);
                int num5 = DistanceCode(num3);
                LiteralLengthTree.WriteSymbol(num4);
                // Length symbols 261..284 carry (code - 261) / 4 extra bits taken from the stored
                // length; for example 269 carries 2 bits, and stored 17 gives the value 1.
                if (num4 >= 261 && num4 <= 284)
                {
                    int num6 = (num4 - 261) / 4;
                    writer.Q(num2 & ((1 << num6) - 1), num6);
                }
                DistanceTree.WriteSymbol(num5);
                // Distance symbols 4 and up carry (code - 2) / 2 extra bits taken from distance
                // minus 1; distance 5 is code 4 with one bit of value 0.
                if (num5 >= 4)
                {
                    int num7 = (num5 - 2) / 2;
                    writer.Q((num3 - 1) & ((1 << num7) - 1), num7);
                }
            }
            LiteralLengthTree.WriteSymbol(256);
        }
    }
}
