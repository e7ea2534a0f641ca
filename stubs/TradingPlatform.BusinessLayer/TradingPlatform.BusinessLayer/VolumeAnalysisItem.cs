// Stand-in for the trading platform's API: the volume figures of one bar or one price level.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisItem
    {
        public int Trades { get; set; }
        public int BuyTrades { get; set; }
        public int SellTrades { get; set; }
        public double Volume { get; set; }
        public double BuyVolume { get; set; }
        public double SellVolume { get; set; }
        public double MaxOneTradeVolume { get; set; }
        public double MinDelta { get; set; }
        public double MaxDelta { get; set; }
    }
}
