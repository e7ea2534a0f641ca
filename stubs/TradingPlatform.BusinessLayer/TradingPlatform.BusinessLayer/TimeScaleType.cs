// Stand-in for the trading platform's API: how an aggregation's bars lie on the time axis: each a fixed period long
// (time), or as long as their trades took (tick: ticks, ranges, Renko and the like).
namespace TradingPlatform.BusinessLayer
{
    public enum TimeScaleType
    {
        Time,
        Tick
    }
}
