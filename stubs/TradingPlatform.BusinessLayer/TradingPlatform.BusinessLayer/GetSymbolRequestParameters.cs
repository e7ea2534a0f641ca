// Stand-in for the trading platform's API: a request for one symbol by id.

namespace TradingPlatform.BusinessLayer
{
    public partial class GetSymbolRequestParameters : RequestParameters
    {
        public string SymbolId { get; set; }
    }
}
