// Stand-in for the trading platform's API: a figure of a volume analysis item (of a bar or of a price level).
namespace TradingPlatform.BusinessLayer
{
    public enum VolumeAnalysisField
    {
        Undefined,
        Volume,
        BuyVolume,
        SellVolume,
        BuyVolumePercent,
        Trades,
        BuyTrades,
        SellTrades,
        TotalTrades,
        Delta,
        DeltaPercent,
        BuyDelta,
        SellDelta,
        CumulativeDelta,
        Ask,
        AskPercent,
        BidPercent,
        OpenInterest,
    }
}
