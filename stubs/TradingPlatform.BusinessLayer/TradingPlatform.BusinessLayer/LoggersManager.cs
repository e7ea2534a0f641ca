// Stand-in for the trading platform's API: the platform's logging. What is logged through it is written,
// with the current UTC time, to each logger the platform has configured and added.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class LoggersManager
    {
        private readonly List<ILogger> loggers = new List<ILogger>();

        public void Add(ILogger logger)
        {
            lock (this.loggers)
                this.loggers.Add(logger);
        }

        public void Remove(ILogger logger)
        {
            lock (this.loggers)
                this.loggers.Remove(logger);
        }

        public void Log(string message, LoggingLevel loggingLevel = LoggingLevel.System, string connection = null)
        {
            var date = DateTime.UtcNow;
            foreach (var logger in this.Snapshot())
                logger.Log(message, date, loggingLevel, connection);
        }

        public void Log(Exception exception, string message = null, LoggingLevel level = LoggingLevel.Error, string connection = null, string methodName = null)
        {
            if (methodName != null)
                message = message == null ? methodName : methodName + ": " + message;
            var date = DateTime.UtcNow;
            foreach (var logger in this.Snapshot())
            {
                if (message == null)
                    logger.Log(exception, date, level, connection);
                else
                    logger.Log(message, exception, date, level, connection);
            }
        }

        private ILogger[] Snapshot()
        {
            lock (this.loggers)
                return this.loggers.ToArray();
        }
    }
}
