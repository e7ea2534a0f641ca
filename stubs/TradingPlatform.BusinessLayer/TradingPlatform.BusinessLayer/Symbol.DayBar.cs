// Stand-in for the trading platform's API: a symbol's daily values beyond the session's, its book, and their events.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double PrevClose { get; private set; } = double.NaN;
        public double PrevSettlement { get; private set; } = double.NaN;
        public double OpenInterest { get; private set; } = double.NaN;

        public DepthOfMarket DepthOfMarket { get; } = new DepthOfMarket();

        public event SymbolDayBarHandler NewDayBar;
    }
}
