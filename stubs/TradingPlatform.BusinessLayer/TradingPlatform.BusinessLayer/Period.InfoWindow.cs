// Stand-in for the trading platform's API: periods compared by their order (a day is longer than a minute).
namespace TradingPlatform.BusinessLayer
{
    public readonly partial struct Period
    {
        public static bool operator >=(Period left, Period right) => left.CompareTo(right) >= 0;

        public static bool operator <=(Period left, Period right) => left.CompareTo(right) <= 0;
    }
}
