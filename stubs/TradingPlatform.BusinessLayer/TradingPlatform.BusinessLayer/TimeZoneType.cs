// Stand-in for the trading platform's API: how a time zone of the platform is given.
namespace TradingPlatform.BusinessLayer
{
    public enum TimeZoneType
    {
        Local,
        UTC,
        Offset,
        TimeZoneInfo,
        Custom,
    }
}
