// Stand-in for the trading platform's API: compares two lists item by item, in order, with an item comparer.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.EqualityComparers
{
    public partial class ListEqualityComparer<T> : IEqualityComparer<IList<T>>
    {
        private readonly IEqualityComparer<T> itemComparer;

        public ListEqualityComparer(IEqualityComparer<T> itemComparer) => this.itemComparer = itemComparer;

        public bool Equals(IList<T> x, IList<T> y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.Count != y.Count)
                return false;
            for (int i = 0; i < x.Count; i++)
                if (!this.itemComparer.Equals(x[i], y[i]))
                    return false;
            return true;
        }

        public int GetHashCode(IList<T> list)
        {
            var hash = new System.HashCode();
            if (list != null)
                foreach (T item in list)
                    hash.Add(item, this.itemComparer);
            return hash.ToHashCode();
        }
    }
}
