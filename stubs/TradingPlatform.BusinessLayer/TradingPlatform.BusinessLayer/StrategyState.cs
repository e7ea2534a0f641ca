// Stand-in for the trading platform's API: the state of a strategy.

namespace TradingPlatform.BusinessLayer
{
    public enum StrategyState
    {
        Created,
        Working,
        Stopped,
        Removed,
        ConnectionLostRunning,
        Loaded = Created,
        Running = Working,
    }
}
