// Stand-in for the trading platform's API: how a chart's drawings are moved when its futures contract rolls over
// (by the price gap between the contracts, or by the user's offset in ticks).
namespace TradingPlatform.BusinessLayer
{
    public enum RolloverPriceAdjustment
    {
        Auto,
        Manual,
        Disabled,
        // the same two under the names of another version of the platform (the futures rollover screen's)
        Enabled = Auto,
        Custom = Manual,
        YesUseCloseValue = Auto,
    }
}
