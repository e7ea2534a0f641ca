// Stand-in for the trading platform's API: whether a trading request succeeded.

namespace TradingPlatform.BusinessLayer
{
    public enum TradingOperationResultStatus
    {
        Success,
        Failure,
    }
}
