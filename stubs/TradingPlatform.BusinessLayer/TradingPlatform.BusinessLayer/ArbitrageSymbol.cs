// Stand-in for the trading platform's API: one symbol of an arbitrage symbol list, at its place in the list.
namespace TradingPlatform.BusinessLayer
{
    public partial class ArbitrageSymbol
    {
        public Symbol Symbol { get; set; }

        public int Index { get; set; }
    }
}
