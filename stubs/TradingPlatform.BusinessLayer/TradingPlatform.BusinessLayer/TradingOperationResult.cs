// Stand-in for the trading platform's API: the outcome of a trading request.

namespace TradingPlatform.BusinessLayer
{
    public partial class TradingOperationResult
    {
        public long RequestId { get; private set; }
        public TradingOperationResultStatus Status { get; private set; }
        public string Message { get; private set; }
        public string OrderId { get; private set; }

        public static TradingOperationResult CreateSuccess(long requestId, string orderId = null)
            => new TradingOperationResult { RequestId = requestId, Status = TradingOperationResultStatus.Success, OrderId = orderId };

        public static TradingOperationResult CreateError(long requestId, string message)
            => new TradingOperationResult { RequestId = requestId, Status = TradingOperationResultStatus.Failure, Message = message };
    }
}
