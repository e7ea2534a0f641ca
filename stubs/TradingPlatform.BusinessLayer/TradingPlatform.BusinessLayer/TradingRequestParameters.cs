// Stand-in for the trading platform's API: a request that trades on a connection (orders, cancels, closes); the
// connection that performs it writes its id in.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingRequestParameters : RequestParameters
    {
        public string ConnectionId { get; set; }

        public string Message { get; set; }
    }
}
