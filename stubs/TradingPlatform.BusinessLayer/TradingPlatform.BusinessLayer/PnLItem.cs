// Stand-in for the trading platform's API: one money value (PnL, fee) in an asset.

namespace TradingPlatform.BusinessLayer
{
    public class PnLItem
    {
        public string AssetID { get; set; }
        public double Value { get; set; }
    }
}
