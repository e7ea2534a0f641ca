// Stand-in for the trading platform's API: a handler of a symbol's new daily values.

namespace TradingPlatform.BusinessLayer
{
    public delegate void SymbolDayBarHandler(Symbol symbol, DayBar dayBar);
}
