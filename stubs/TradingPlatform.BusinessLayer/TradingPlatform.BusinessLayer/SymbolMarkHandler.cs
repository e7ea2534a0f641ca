// Stand-in for the trading platform's API: the handler of a symbol's mark price updates.
namespace TradingPlatform.BusinessLayer
{
    public delegate void SymbolMarkHandler(Symbol symbol, Mark mark);
}
