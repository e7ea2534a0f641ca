// Stand-in for the trading platform's API: a working order is a trading object of its account.
namespace TradingPlatform.BusinessLayer
{
    public partial class Order : TradingObject
    {
        protected override Symbol TradedSymbol => this.Symbol;
    }
}
