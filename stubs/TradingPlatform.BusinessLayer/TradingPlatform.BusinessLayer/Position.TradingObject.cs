// Stand-in for the trading platform's API: an open position is a trading object of its account.
namespace TradingPlatform.BusinessLayer
{
    public partial class Position : TradingObject
    {
        protected override Symbol TradedSymbol => this.Symbol;
    }
}
