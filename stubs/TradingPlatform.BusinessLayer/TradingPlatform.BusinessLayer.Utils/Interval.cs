// Stand-in for the trading platform's API: a range of values (times, prices) from From to To.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial struct Interval<T>
    {
        public Interval(T from, T to)
        {
            this.From = from;
            this.To = to;
        }

        public T From { get; init; }
        public T To { get; init; }

        public override string ToString() => $"[{this.From}, {this.To})";
    }
}
