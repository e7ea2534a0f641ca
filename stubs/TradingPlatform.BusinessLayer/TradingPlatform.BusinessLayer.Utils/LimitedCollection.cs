// Stand-in for the trading platform's API: a collection that keeps at most a given number of items, the oldest going
// first when a new one comes past that number. Safe to use from several threads.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class LimitedCollection<T> : IEnumerable<T>
    {
        private readonly LinkedList<T> items = new LinkedList<T>();
        private readonly int capacity;

        public LimitedCollection(int capacity) => this.capacity = capacity;

        public void Add(T item)
        {
            lock (this.items)
            {
                this.items.AddLast(item);
                while (this.items.Count > this.capacity)
                    this.items.RemoveFirst();
            }
        }

        public bool Remove(T item)
        {
            lock (this.items)
                return this.items.Remove(item);
        }

        public void Clear()
        {
            lock (this.items)
                this.items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (this.items)
                return this.items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
