// Stand-in for the trading platform's API: order types are ordered by their id (so that lists can show and sort them).
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType : IComparable
    {
        public int CompareTo(object obj) => string.CompareOrdinal(this.Id, (obj as OrderType)?.Id);
    }
}
