/*
 * Bundles one quote item's identifier, display state, loaded historical data and value list, which
 * QuoteItemSettings.FromItem reads to rebuild that item's settings.
 */
namespace QuoteBoardModel
{
    using TradingPlatform.BusinessLayer;

    internal sealed class QuoteItem
    {
        public QuoteItemState State { get; set; }

        public System.Guid Id { get; set; }

        public TradingPlatform.BusinessLayer.HistoricalData HistoricalData { get; set; }

        public System.Collections.Generic.List<쒤쓉> Values { get; set; }

        internal void SetHistoricalData(TradingPlatform.BusinessLayer.HistoricalData historicalData) => HistoricalData = historicalData;
    }
}
