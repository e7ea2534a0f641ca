// Stand-in for the trading platform's API: an order's history entry is a trading object of its account.
namespace TradingPlatform.BusinessLayer
{
    public partial class OrderHistory : TradingObject
    {
        protected override Symbol TradedSymbol => this.Symbol;
    }
}
