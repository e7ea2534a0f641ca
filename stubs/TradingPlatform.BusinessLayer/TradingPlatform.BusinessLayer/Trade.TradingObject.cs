// Stand-in for the trading platform's API: a trade is a trading object of its account.
namespace TradingPlatform.BusinessLayer
{
    public partial class Trade : TradingObject
    {
        protected override Symbol TradedSymbol => this.Symbol;
    }
}
