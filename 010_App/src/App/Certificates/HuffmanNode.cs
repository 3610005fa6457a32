/*
 * Node of a Huffman tree: a leaf holds a symbol and its frequency, and an internal node holds two
 * children, the sum of their weights and symbol -1.
 */
namespace App.Certificates
{
    internal sealed class HuffmanNode
    {
        public int Weight;

        public int Symbol;

        public HuffmanNode Left;

        public HuffmanNode Right;

        public HuffmanNode(int weight, int symbol)
        {
            Weight = weight;
            Symbol = symbol;
            Left = null;
            Right = null;
        }

        public HuffmanNode(HuffmanNode left, HuffmanNode right)
        {
            Left = left;
            Right = right;
            Weight = left.Weight + right.Weight;
            Symbol = -1;
        }

        /// <summary>
        /// Records each leaf's depth as its code length; a root with leaf A and an internal node of
        /// B and C gives A length 1 and B and C length 2.
        /// </summary>
        public void AssignCodeLengths(byte[] lengths, int depth)
        {
            if (Left == null)
            {
                lengths[Symbol] = (byte)depth;
                return;
            }
            Left.AssignCodeLengths(lengths, depth + 1);
            Right.AssignCodeLengths(lengths, depth + 1);
        }
    }
}
