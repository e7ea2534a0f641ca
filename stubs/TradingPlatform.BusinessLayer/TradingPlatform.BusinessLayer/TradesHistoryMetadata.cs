// Stand-in for the trading platform's API: how a vendor's trades history may be kept.

namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryMetadata
    {
        public bool AllowLocalStorage { get; set; }
    }
}
