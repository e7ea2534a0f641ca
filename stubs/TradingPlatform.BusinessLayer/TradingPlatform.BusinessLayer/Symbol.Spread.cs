// Stand-in for the trading platform's API: the symbol's current spread (ask less bid; NaN until both are known).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double Spread => this.Ask - this.Bid;
    }
}
