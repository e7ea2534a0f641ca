// Stand-in for the trading platform's API: a request for a root's futures contracts.

namespace TradingPlatform.BusinessLayer
{
    public partial class GetFutureContractsRequestParameters : RequestParameters
    {
        public string Root { get; set; }
    }
}
