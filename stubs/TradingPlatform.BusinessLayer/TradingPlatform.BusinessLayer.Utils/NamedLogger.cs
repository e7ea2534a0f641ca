// Stand-in for the trading platform's API: a log entry under a logger's name, written to the platform's loggers.
namespace TradingPlatform.BusinessLayer.Utils
{
    public static class NamedLogger
    {
        public static void Log(string name, LoggingLevel level, string message) => Core.Instance.Loggers.Log($"{name}: {message}", level);
    }
}
