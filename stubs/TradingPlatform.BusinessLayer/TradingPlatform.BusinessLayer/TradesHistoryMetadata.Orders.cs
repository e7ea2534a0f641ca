// Stand-in for the trading platform's API: whether a vendor's trades history can be loaded from its server again.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryMetadata
    {
        public bool AllowReloadFromServer { get; set; }
    }
}
