// Stand-in for the trading platform's API: a bar's median, typical and weighted prices.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemBar
    {
        public double Median => this[PriceType.Median];

        public double Typical => this[PriceType.Typical];

        public double Weighted => this[PriceType.Weighted];
    }
}
