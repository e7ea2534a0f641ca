// Stand-in for the trading platform's API: how a range of time is made: picked by the user (fixed dates), or a preset
// moved on with the clock (from the beginning of the current period, or one period back from now). Other names stand
// for the same kinds.
namespace TradingPlatform.BusinessLayer.Utils
{
    public enum DateTimeRangeType
    {
        Custom,
        Current,
        DynamicFromTheLastPeriod,
        Static = Custom,
        CustomDeprecated = Custom,
        DynamicFromTheLastPeriodBeginning = Current,
        Previous = DynamicFromTheLastPeriod,
        From = Current,
        To = DynamicFromTheLastPeriod,
        ServerToServer = DynamicFromTheLastPeriod,
        Past = DynamicFromTheLastPeriod,
        ToNow = DynamicFromTheLastPeriod,
        CustomRange = Custom,
        CurrentTime = Current,
        Default = DynamicFromTheLastPeriod,
    }
}
