// Stand-in for the trading platform's API: how a range of time is made (picked by the user, or a preset).
namespace TradingPlatform.BusinessLayer.Utils
{
    public enum DateTimeRangeType
    {
        Custom,
        Current,
    }
}
