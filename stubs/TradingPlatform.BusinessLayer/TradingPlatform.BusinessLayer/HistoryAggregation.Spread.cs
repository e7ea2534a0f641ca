// Stand-in for the trading platform's API: the prices an aggregation builds its bars from (those that take no history
// type build them from trades).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation
    {
        public HistoryType GetHistoryType => this switch
        {
            HistoryAggregationTime time => time.HistoryType,
            HistoryAggregationTick tick => tick.HistoryType,
            HistoryAggregationTickBars tickBars => tickBars.HistoryType,
            HistoryAggregationHeikenAshi heikenAshi => heikenAshi.HistoryType,
            HistoryAggregationKagi kagi => kagi.HistoryType,
            HistoryAggregationPointsAndFigures pointsAndFigures => pointsAndFigures.HistoryType,
            HistoryAggregationPriceChangesCountBars priceChanges => priceChanges.HistoryType,
            _ => HistoryType.Last,
        };
    }
}
