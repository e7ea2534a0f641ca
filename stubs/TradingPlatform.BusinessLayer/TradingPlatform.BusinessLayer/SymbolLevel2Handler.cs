// Stand-in for the trading platform's API: a handler of a symbol's order book change (a level, or a snapshot).

namespace TradingPlatform.BusinessLayer
{
    public delegate void SymbolLevel2Handler(Symbol symbol, Level2Quote level2, DOMQuote dom);
}
