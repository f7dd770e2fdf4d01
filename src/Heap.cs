/*
 * Stores the heap in a fixed-size array, with the children of slot i at 2i+1 and 2i+2. Swap
 * rewrites each item's HeapIndex whenever it moves the item, so Contains and UpdateItem go
 * straight to the item's slot without searching.
 */
namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Binary heap whose first item is the greatest by CompareTo; items keep their own index.
    /// </summary>
    public class Heap<T> where T : IHeapItem<T>
    {
        private readonly T[] _items;

        public int Count { get; private set; }

        public Heap(int maxHeapSize)
        {
            _items = new T[maxHeapSize];
        }

        /// <summary>
        /// The array never grows, so adding more than maxHeapSize items throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void Add(T item)
        {
            item.HeapIndex = Count;
            _items[Count] = item;
            SortUp(item);
            Count++;
        }

        /// <summary>
        /// Moves the last item into the root and sinks it. The removed item keeps its old
        /// HeapIndex, and its old slot is not cleared.
        /// </summary>
        public T RemoveFirst()
        {
            T firstItem = _items[0];
            Count--;
            _items[0] = _items[Count];
            _items[0].HeapIndex = 0;
            SortDown(_items[0]);
            return firstItem;
        }

        public bool Contains(T item)
        {
            // The index alone proves nothing: a removed item keeps a stale HeapIndex, so the slot
            // must also hold this same item.
            return item.HeapIndex < Count && Equals(_items[item.HeapIndex], item);
        }

        /// <summary>
        /// Only moves the item up, so this suits a change that makes the item compare greater; an
        /// item that now compares smaller stays where it is.
        /// </summary>
        public void UpdateItem(T item)
        {
            SortUp(item);
        }

        private void SortDown(T item)
        {
            while (true)
            {
                int left = item.HeapIndex * 2 + 1;
                int right = left + 1;
                if (left >= Count)
                {
                    return;
                }

                // Takes the greater child. For example, if the item is at 0 and the child at 2
                // compares greater than the one at 1, swapIndex is 2.
                int swapIndex = right < Count && _items[left].CompareTo(_items[right]) < 0 ? right : left;
                if (item.CompareTo(_items[swapIndex]) >= 0)
                {
                    return;
                }
                Swap(item, _items[swapIndex]);
            }
        }

        private void SortUp(T item)
        {
            while (item.HeapIndex > 0)
            {
                T parent = _items[(item.HeapIndex - 1) / 2];
                if (item.CompareTo(parent) <= 0)
                {
                    return;
                }
                Swap(item, parent);
            }
        }

        private void Swap(T itemA, T itemB)
        {
            // Writes the array slots using the old indices first, then exchanges the indices.
            _items[itemA.HeapIndex] = itemB;
            _items[itemB.HeapIndex] = itemA;
            int itemAIndex = itemA.HeapIndex;
            itemA.HeapIndex = itemB.HeapIndex;
            itemB.HeapIndex = itemAIndex;
        }
    }
}
