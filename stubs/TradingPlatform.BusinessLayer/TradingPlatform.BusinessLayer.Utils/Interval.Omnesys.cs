// Stand-in for the trading platform's API: the empty interval.
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial struct Interval<T>
    {
        public static Interval<T> Default => default;

        public static bool operator ==(Interval<T> left, Interval<T> right) => left.Equals(right);

        public static bool operator !=(Interval<T> left, Interval<T> right) => !left.Equals(right);
    }
}
