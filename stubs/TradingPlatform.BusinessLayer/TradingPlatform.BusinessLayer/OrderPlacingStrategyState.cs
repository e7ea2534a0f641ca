// Stand-in for the trading platform's API: the state of an order placing strategy.

namespace TradingPlatform.BusinessLayer
{
    public enum OrderPlacingStrategyState
    {
        Created,
        Started,
        InProgress,
        Running = InProgress,
        Finished,
        Cancelled,
        Failed,
        RemoveRequired,
        Canceling,
        None = Created,
        Sent = Started,
        Working = InProgress,
        Canceled = Cancelled,
    }
}
