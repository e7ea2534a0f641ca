// Stand-in for the trading platform's API: whether anything listens to a symbol's live data (it is subscribed at its vendor).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        internal bool HasSubscriptions => this.newQuote != null || this.newLast != null || this.newLevel2 != null;
    }
}
