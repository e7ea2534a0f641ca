// Stand-in for the trading platform's API: connections' infos are ordered by name (e.g. as a drop-down item's value).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionInfo : IComparable
    {
        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as ConnectionInfo)?.Name);
    }
}
