// Stand-in for the trading platform's API: a handler of a symbol's new quote.

namespace TradingPlatform.BusinessLayer
{
    public delegate void SymbolQuoteHandler(Symbol symbol, Quote quote);
}
