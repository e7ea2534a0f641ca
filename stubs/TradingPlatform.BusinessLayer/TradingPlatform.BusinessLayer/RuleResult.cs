// Stand-in for the trading platform's API: the answer of the rules manager.
namespace TradingPlatform.BusinessLayer
{
    public partial class RuleResult
    {
        public RuleResult(TradingOperationStatus status) => this.Status = status;

        public TradingOperationStatus Status { get; }
    }
}
