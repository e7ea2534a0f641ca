// Stand-in for the trading platform's API: a (un)subscription of a symbol's quotes.

namespace TradingPlatform.BusinessLayer
{
    public partial class SubscribeQuotesParameters : RequestParameters
    {
        public string SymbolId { get; set; }
        public SubscribeQuoteType SubscribeType { get; set; }
    }
}
