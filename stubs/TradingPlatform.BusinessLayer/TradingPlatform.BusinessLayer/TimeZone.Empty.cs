// Stand-in for the trading platform's API: the time zone that stands for "none chosen yet".
namespace TradingPlatform.BusinessLayer
{
    public partial class TimeZone
    {
        public static readonly TimeZone Empty = new TimeZone(default, null);

        public bool IsEmpty => ReferenceEquals(this, Empty);
    }
}
