// Stand-in for the trading platform's API: which data a VWAP is built from.
namespace TradingPlatform.BusinessLayer.History.Aggregations
{
    public enum VwapDataType
    {
        CLOSE_PREV_OPEN,
        CLOSE_AVERAGE_PRICE,
        Custom,
    }
}
