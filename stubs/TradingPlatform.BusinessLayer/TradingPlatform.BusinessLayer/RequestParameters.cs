// Stand-in for the trading platform's API: what every request to a vendor carries.
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class RequestParameters
    {
        public long RequestId { get; set; }
        public CancellationToken CancellationToken { get; set; }
    }
}
