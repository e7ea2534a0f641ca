// Stand-in for the trading platform's API: the exchanges and symbol types that a symbol search is limited to.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SearchSymbolsRequestParameters
    {
        public List<string> ExchangeIds { get; set; }

        public List<SymbolType> SymbolTypes { get; set; }
    }
}
