// Stand-in for the trading platform's API: the level of a log entry.

namespace TradingPlatform.BusinessLayer
{
    public enum LoggingLevel
    {
        System,
        Error,
        Info,
        Verbose,
        Trading,
    }
}
