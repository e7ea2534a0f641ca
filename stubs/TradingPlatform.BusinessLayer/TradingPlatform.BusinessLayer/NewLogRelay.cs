// Stand-in for the trading platform's API: a logger that hands each entry logged through the platform to NewLog's
// listeners as an application log entry, as the platform's loggers keep it (the text as its event, an exception's as its
// message; a listener that fails doesn't fail the code that logs); it keeps no history.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    internal sealed partial class NewLogRelay : ILogger
    {
        public event Action<ApplicationLoggerEvent> NewLog;

        public LoggerScope AllowedScopes => LoggerScope.Logger;

        public void Configure(LoggerConfig loggerConfig)
        {
        }

        public void Log(string message, DateTime date, LoggingLevel level = LoggingLevel.Debug, string connection = null) =>
            this.Raise(new ApplicationLoggerEvent { Date = date, Type = level, Event = message, ConnectionName = connection });

        public void Log(string message, Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null) =>
            this.Raise(new ApplicationLoggerEvent { Date = date, Type = level, Event = message, Message = exception?.Message, ConnectionName = connection });

        public void Log(Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null) =>
            this.Log(exception?.Message, date, level, connection);

        public void Log(ILoggable loggable, DateTime date, LoggingLevel level = LoggingLevel.Trading, string connection = null) =>
            this.Raise(new ApplicationLoggerEvent { Date = date, Type = level, Event = loggable.Event, Message = loggable.Message, ConnectionName = connection });

        private void Raise(ApplicationLoggerEvent entry)
        {
            foreach (Action<ApplicationLoggerEvent> listener in this.NewLog?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    listener(entry);
                }
                catch (Exception)
                {
                    // The listener's failure stays with it: the entry is logged and the other listeners get it.
                }
            }
        }

        public List<LoggerEvent> GetHistory(DateTime from, DateTime to) => new List<LoggerEvent>();

        public void DeleteLogFilesExcept(DateTime from, DateTime to)
        {
        }

        public void Dispose()
        {
        }
    }
}
