// Stand-in for the trading platform's API: the symbol that a futures contract is written on (059's option watchlist
// shows its prices beside a futures row).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public Symbol GetOption() => this.Underlier;
    }
}
