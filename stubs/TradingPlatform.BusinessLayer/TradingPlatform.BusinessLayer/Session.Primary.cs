// Stand-in for the trading platform's API: a session is one of a day's sessions; the primary one is the main market's.
namespace TradingPlatform.BusinessLayer
{
    public partial class Session : ISession
    {
        public bool IsPrimary { get; set; }
    }
}
