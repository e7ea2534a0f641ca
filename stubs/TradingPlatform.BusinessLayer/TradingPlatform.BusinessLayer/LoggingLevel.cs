// Stand-in for the trading platform's API: the type of a log entry (callers cast 1 for Call and 2 for Error).
namespace TradingPlatform.BusinessLayer
{
    public enum LoggingLevel
    {
        System,
        Call,
        Error,
        Trading,
        Debug,
        Order,
        Verbose,
        Trace,
        Send,
        User,
        Info,
        Warning,
        Connection,
        Connector,
    }
}
