// Stand-in for the trading platform's API: a range between two values.

namespace TradingPlatform.BusinessLayer.Utils
{
    public readonly struct Interval<T>
    {
        public Interval(T from, T to)
        {
            this.From = from;
            this.To = to;
        }

        public T From { get; }

        public T To { get; }
    }
}
