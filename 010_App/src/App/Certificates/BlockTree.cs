/*
 * Extends HuffmanTree so that its code lengths can be run-length encoded into the code-length
 * alphabet of a dynamic block header. BuildTree here turns the lengths into symbols 0..15, 16
 * (repeat the previous length), and 17 and 18 (zero runs), with extra-bit values alongside.
 * CountFrequencies then feeds those symbols to the code-length tree, and WriteTree emits them with
 * that tree once its codes exist.
 */
namespace App.Certificates
{
    internal sealed class BlockTree : HuffmanTree
    {
        internal byte[] Symbols;

        internal int[] ExtraValues;

        internal int[] ExtraBits;

        internal int SymbolCount = 0;

        public BlockTree(int size, int maxBits) : base(size, maxBits)
        {
            SymbolCount = 0;
        }

        /// <summary>
        /// Counts how many consecutive entries starting at start equal value, stopping at limit or
        /// at the end of the array.
        /// </summary>
        private int CountRun(int value, int start, int limit)
        {
            int num = 0;
            while (start < CodeLengths.Length && num < limit && CodeLengths[start++] == value)
            {
                num++;
            }
            return num;
        }

        public new void BuildTree()
        {
            int i = 0;
            Symbols = new byte[CodeLengths.Length];
            ExtraValues = new int[CodeLengths.Length];
            ExtraBits = new int[CodeLengths.Length];
            while (i < CodeLengths.Length)
            {
                if (CodeLengths[i] == 0)
                {
                    int num = 1 + CountRun(0, i + 1, 137);
                    // A trailing zero run is not encoded, since the header count already excludes
                    // it; an all-zero list still emits one 0 so at least one symbol exists.
                    if (i + num == CodeLengths.Length)
                    {
                        if (SymbolCount == 0)
                        {
                            Symbols[SymbolCount++] = 0;
                        }
                        break;
                    }
                    // Runs of 11..138 zeros use symbol 18 with 7 bits of run minus 11; runs of
                    // 3..10 use 17 with 3 bits of run minus 3; shorter runs go out as plain zeros.
                    if (num >= 11)
                    {
                        ExtraBits[SymbolCount] = 7;
                        ExtraValues[SymbolCount] = num - 11;
                        Symbols[SymbolCount++] = 18;
                        i += num;
                    }
                    else if (num >= 3)
                    {
                        ExtraBits[SymbolCount] = 3;
                        ExtraValues[SymbolCount] = num - 3;
                        Symbols[SymbolCount++] = 17;
                        i += num;
                    }
                    else
                    {
                        Symbols[SymbolCount++] = 0;
                        i++;
                    }
                    continue;
                }
                // A nonzero length is sent once, then 16 repeats it 3..6 more times; e.g. five 8s
                // become 8 followed by 16 with extra value 1, covering four repeats.
                int num2 = 1 + CountRun(CodeLengths[i], i + 1, 6);
                Symbols[SymbolCount++] = CodeLengths[i];
                i++;
                if (num2 >= 4)
                {
                    ExtraValues[SymbolCount] = (byte)(num2 - 4);
                    ExtraBits[SymbolCount] = 2;
                    Symbols[SymbolCount++] = 16;
                    i += num2 - 1;
                }
            }
        }

        public void WriteTree(BitWriter writer, HuffmanTree codeTree)
        {
            codeTree.AttachWriter(writer);
            for (int i = 0; i < SymbolCount; i++)
            {
                codeTree.WriteSymbol(Symbols[i]);
                // Only symbols 16, 17 and 18 are followed by extra bits.
                if (Symbols[i] > 15)
                {
                    writer.Q(ExtraValues[i], ExtraBits[i]);
                }
            }
        }

        public void CountFrequencies(HuffmanTree codeTree)
        {
            for (int i = 0; i < SymbolCount; i++)
            {
                codeTree.Frequencies[Symbols[i]]++;
            }
        }
    }
}
