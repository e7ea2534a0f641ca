global using PriceLevelStatistic = PriceStatisticPanel.PriceLevelItem;

using TradingPlatform.BusinessLayer;

/// <summary>
/// The names that the panel gives its rows (PriceStatisticTable.PriceStatisticTableItem of a PriceStatisticItem), joined
/// to the folder's row item (PriceStatisticPanel.PriceStatisticTableItem) and price level (PriceLevelItem, which the row
/// item calls PriceLevelStatistic).
/// </summary>
internal static class PriceStatisticTable
{
    internal class PriceStatisticItem : PriceStatisticPanel.PriceLevelItem
    {
        public PriceStatisticItem(double price, VolumeAnalysisItem volumeAnalysisItem)
            : base(price, volumeAnalysisItem)
        {
        }
    }

    internal class PriceStatisticTableItem : PriceStatisticPanel.PriceStatisticTableItem
    {
        public PriceStatisticTableItem()
        {
        }

        public PriceStatisticTableItem(PriceStatisticItem statistic, Symbol symbol)
            : base(statistic, symbol)
        {
        }
    }
}
