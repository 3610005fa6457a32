/*
 * Binary min-heap of HuffmanNode keyed on Weight, stored in Nodes with Count live entries. It is
 * built from the nonzero entries of a frequency array, and its capacity is that array's length.
 * HuffmanTree tells its failures apart by code: 132 for fewer than two symbols, and 199 for an
 * empty extract or a full heap.
 */
namespace App.Certificates
{
    internal sealed class MinHeap
    {
        internal HuffmanNode[] Nodes;

        /// <summary>
        /// Swaps a node with its lighter child until neither child is lighter; a missing child
        /// counts as Infinity.
        /// </summary>
        private void SiftDown(int index)
        {
            int num = (2 * index + 1 < Count) ? Nodes[2 * index + 1].Weight : Infinity;
            int num2 = (2 * index + 2 < Count) ? Nodes[2 * index + 2].Weight : Infinity;
            int num3 = index;
            if (num < Nodes[index].Weight)
            {
                num3 = 2 * index + 1;
            }
            if (num2 < Nodes[num3].Weight)
            {
                num3 = 2 * index + 2;
            }
            if (num3 != index)
            {
                HuffmanNode node = Nodes[index];
                Nodes[index] = Nodes[num3];
                Nodes[num3] = node;
                SiftDown(num3);
            }
        }

        public int Count = 0;

        public MinHeap(short[] frequencies, int capacity)
        {
            Nodes = new HuffmanNode[capacity];
            Count = 0;
            int num = 0;
            while (num < frequencies.Length)
            {
                if (frequencies[num] != 0)
                {
                    Nodes[Count++] = new HuffmanNode(frequencies[num], num);
                }
                num++;
            }
            if (Count < 2)
            {
                throw new EngineException(132, "Trivial heap exception.");
            }
            // Heapifies from the last parent back to the root.
            for (num = Count / 2 - 1; num >= 0; num--)
            {
                SiftDown(num);
            }
        }

        public HuffmanNode ExtractMin()
        {
            if (Count < 1)
            {
                throw new EngineException(199, "extract attempted of empty heap");
            }
            HuffmanNode result = Nodes[0];
            // Moves the last node to the root and sifts it down to restore heap order.
            Nodes[0] = Nodes[--Count];
            SiftDown(0);
            return result;
        }

        public void Insert(HuffmanNode node)
        {
            if (Count == Nodes.Length)
            {
                throw new EngineException(199, "heap too large");
            }
            Count++;
            int num = Count - 1;
            // Sifts the new node up past heavier parents; a parent of equal weight stays above it.
            while (num > 0 && Nodes[(num - 1) / 2].Weight > node.Weight)
            {
                Nodes[num] = Nodes[(num - 1) / 2];
                num = (num - 1) / 2;
            }
            Nodes[num] = node;
        }

        public static int Infinity = 50000000;
    }
}
