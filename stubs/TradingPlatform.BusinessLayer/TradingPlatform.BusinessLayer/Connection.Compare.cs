// Stand-in for the trading platform's API: connections are ordered by name (e.g. as a drop-down item's value).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection : IComparable
    {
        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as Connection)?.Name);
    }
}
