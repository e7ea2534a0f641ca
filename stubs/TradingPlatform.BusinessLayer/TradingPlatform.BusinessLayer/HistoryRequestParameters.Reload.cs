// Stand-in for the trading platform's API: whether a history request bypasses what is cached, and the sessions that its bars follow.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryRequestParameters
    {
        public bool ForceReload { get; set; }

        public ISessionsContainer SessionsContainer { get; set; }
    }
}
