// Stand-in for the trading platform's API: time zones compare (e.g. as drop-down values) by what they show.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TimeZone : IComparable
    {
        public int CompareTo(object obj) => string.Compare(this.ToString(), obj?.ToString(), StringComparison.Ordinal);
    }
}
