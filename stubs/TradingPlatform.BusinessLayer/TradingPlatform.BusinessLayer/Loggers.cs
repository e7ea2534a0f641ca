// Stand-in for the trading platform's API: the platform's log (written to the standard error stream here).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Loggers
    {
        public void Log(string message, LoggingLevel level = LoggingLevel.Info) => Console.Error.WriteLine($"[{level}] {message}");

        public void Log(Exception exception, string message = null, LoggingLevel level = LoggingLevel.Error, string methodName = null)
            => this.Log($"{methodName}{(methodName == null ? "" : ": ")}{message}{(message == null ? "" : ": ")}{exception}", level);
    }
}
