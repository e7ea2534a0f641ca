// Stand-in for the trading platform's API: whether a request for the trades history asks the server again instead of
// what was kept.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryRequestParameters
    {
        public bool ForceReload { get; set; }
    }
}
