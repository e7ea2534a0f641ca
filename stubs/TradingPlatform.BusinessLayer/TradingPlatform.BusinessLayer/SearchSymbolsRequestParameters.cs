// Stand-in for the trading platform's API: a symbol search.

namespace TradingPlatform.BusinessLayer
{
    public partial class SearchSymbolsRequestParameters : RequestParameters
    {
        public string FilterName { get; set; }
    }
}
