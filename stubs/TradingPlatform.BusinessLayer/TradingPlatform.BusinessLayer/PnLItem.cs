// Stand-in for the trading platform's API: one money value (PnL, fee) in an asset.

namespace TradingPlatform.BusinessLayer
{
    public partial class PnLItem
    {
        public string AssetID { get; set; }
        public double Value { get; set; }
    }
}
