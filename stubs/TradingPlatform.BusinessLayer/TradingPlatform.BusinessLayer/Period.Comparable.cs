// Stand-in for the trading platform's API: periods compare as values of any kind (e.g. as a drop-down item's value).
using System;

namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period : IComparable
    {
        public int CompareTo(object obj) => obj is Period other ? this.CompareTo(other) : 1;
    }
}
