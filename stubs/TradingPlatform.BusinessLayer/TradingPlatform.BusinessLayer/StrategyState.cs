// Stand-in for the trading platform's API: the state of a strategy.

namespace TradingPlatform.BusinessLayer
{
    public enum StrategyState
    {
        Created,
        Working,
        Stopped,
        Stopping,
        Removed,
        ConnectionLostRunning,
        Loaded = Created,
        Running = Working,
    }
}
