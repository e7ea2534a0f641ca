// Stand-in for the trading platform's API: the level of a strategy's log entry.

namespace TradingPlatform.BusinessLayer
{
    public enum StrategyLoggingLevel
    {
        Info,
        Error,
        Trading,
        Verbose,
        Trace = Verbose,
    }
}
