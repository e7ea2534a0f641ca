// Stand-in for the trading platform's API: the outcome of an operation on many orders, with what it produced (its value).
namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperationResult<T>
    {
        public AdvancedTradingOperationResultStatus Status { get; set; }

        public string Message { get; set; }

        public T Value { get; set; }
    }
}
