// Stand-in for the trading platform's API: closing a position with the request's own parameters (quantity, source).
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
        {
            var position = parameters.Position;
            parameters.RequestId = Interlocked.Increment(ref this.lastRequestId);
            if (position.Connection.Vendor == null || !position.Connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return position.Connection.Perform(parameters, () => position.Connection.Vendor.ClosePosition(parameters));
        }
    }
}
