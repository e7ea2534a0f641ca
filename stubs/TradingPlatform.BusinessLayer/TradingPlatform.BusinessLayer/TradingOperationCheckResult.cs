// Stand-in for the trading platform's API: the answer whether a trading operation is allowed.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradingOperationCheckResult
    {
        public TradingOperationCheckResult(TradingOperationStatus status) => this.Status = status;

        public TradingOperationStatus Status { get; }
    }
}
