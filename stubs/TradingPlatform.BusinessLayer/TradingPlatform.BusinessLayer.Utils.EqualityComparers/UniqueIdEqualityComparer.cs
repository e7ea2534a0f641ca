// Stand-in for the trading platform's API: objects are equal when their unique ids are.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.EqualityComparers
{
    public partial class UniqueIdEqualityComparer : IEqualityComparer<IUniqueID>
    {
        public bool Equals(IUniqueID x, IUniqueID y) => ReferenceEquals(x, y) || x != null && y != null && x.UniqueId == y.UniqueId;

        public int GetHashCode(IUniqueID obj) => obj?.UniqueId?.GetHashCode() ?? 0;
    }
}
