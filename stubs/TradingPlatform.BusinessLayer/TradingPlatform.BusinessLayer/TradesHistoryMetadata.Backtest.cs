// Stand-in for the trading platform's API: whether the platform loads a vendor's trades from the current trading date only.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryMetadata
    {
        public bool LoadTradesFromCurrentTradingDate { get; set; }
    }
}
