// Stand-in for the trading platform's API: the terminal's selected time zone (the machine's until the user picks one).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public TimeZone SelectedTimeZone { get; set; } = new TimeZone(TimeZoneType.Local, System.TimeZoneInfo.Local);
    }
}
