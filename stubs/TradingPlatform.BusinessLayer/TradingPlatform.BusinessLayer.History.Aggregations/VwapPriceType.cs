// Stand-in for the trading platform's API: which price of a bar a VWAP weighs by its volume.
namespace TradingPlatform.BusinessLayer.History.Aggregations
{
    public enum VwapPriceType
    {
        CLOSE_PRICE,
        HL2,
        HLC3,
        HLCC4,
        MEDIAN_PRICE,
        OPEN_PRICE,
        TYPICAL_PRICE,
    }
}
