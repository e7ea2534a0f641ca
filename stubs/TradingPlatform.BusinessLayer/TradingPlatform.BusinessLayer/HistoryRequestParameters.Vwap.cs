// Stand-in for the trading platform's API: whether the history asked for starts again at each session's beginning.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryRequestParameters
    {
        public bool IsResetOnSessionBoundaryEnabled { get; set; }
    }
}
