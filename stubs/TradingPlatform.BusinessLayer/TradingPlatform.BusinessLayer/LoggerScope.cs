// Stand-in for the trading platform's API: the kind of logs a logger is meant for.
namespace TradingPlatform.BusinessLayer
{
    public enum LoggerScope
    {
        Logger,
        File,
    }
}
