// Stand-in for the trading platform's API: the common part of two intervals (Default when they don't overlap).
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial struct Interval<T>
    {
        public Interval<T> Intersect(Interval<T> other)
        {
            var comparer = Comparer<T>.Default;
            var from = comparer.Compare(this.From, other.From) >= 0 ? this.From : other.From;
            var to = comparer.Compare(this.To, other.To) <= 0 ? this.To : other.To;
            return comparer.Compare(from, to) < 0 ? new Interval<T>(from, to) : Default;
        }
    }
}
