// Stand-in for the trading platform's API: how a date range finds its bounds: fixed dates, or moved on with the clock
// (from the beginning of the current period, or one period back from now). The older names stand for the same kinds.
namespace TradingPlatform.BusinessLayer
{
    public enum DateTimeRangeType
    {
        Static,
        DynamicFromTheLastPeriodBeginning,
        DynamicFromTheLastPeriod,
        ServerToServer = DynamicFromTheLastPeriod,
        CustomDeprecated = Static,
        Current = DynamicFromTheLastPeriodBeginning,
        Previous = DynamicFromTheLastPeriod,
    }
}
