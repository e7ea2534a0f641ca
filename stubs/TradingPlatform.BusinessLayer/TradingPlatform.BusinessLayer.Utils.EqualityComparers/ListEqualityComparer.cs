// Stand-in for the trading platform's API: lists are equal when they hold equal items in the same order.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.Utils.EqualityComparers
{
    public partial class ListEqualityComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        private readonly IEqualityComparer<T> itemComparer;

        public ListEqualityComparer(IEqualityComparer<T> itemComparer) => this.itemComparer = itemComparer;

        public bool Equals(IEnumerable<T> x, IEnumerable<T> y) => ReferenceEquals(x, y) || x != null && y != null && x.SequenceEqual(y, this.itemComparer);

        public int GetHashCode(IEnumerable<T> obj) => obj == null ? 0 : obj.Aggregate(17, (hash, item) => hash * 31 + this.itemComparer.GetHashCode(item));
    }
}
