// Stand-in for the trading platform's API: a handler of a symbol's new trade print.

namespace TradingPlatform.BusinessLayer
{
    public delegate void SymbolLastHandler(Symbol symbol, Last last);
}
