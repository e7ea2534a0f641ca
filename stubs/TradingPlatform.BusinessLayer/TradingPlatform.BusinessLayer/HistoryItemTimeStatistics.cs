// Stand-in for the trading platform's API: a bar's volume and trades, split into buyers' and sellers'.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemTimeStatistics : HistoryItem
    {
        public double Volume { get; set; }
        public double BuyVolume { get; set; }
        public double SellVolume { get; set; }
        public long Trades { get; set; }
        public long BuyTrades { get; set; }
        public long SellTrades { get; set; }

        public override double this[PriceType priceType] => priceType == PriceType.Volume ? this.Volume : double.NaN;
    }
}
