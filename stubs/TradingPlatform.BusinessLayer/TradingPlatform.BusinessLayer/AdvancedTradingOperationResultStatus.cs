// Stand-in for the trading platform's API: whether an operation on many orders succeeded.
namespace TradingPlatform.BusinessLayer
{
    public enum AdvancedTradingOperationResultStatus
    {
        Success,
        Fail
    }
}
