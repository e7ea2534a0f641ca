// Stand-in for the trading platform's API: a log back-end that the platform configures and writes to.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ILogger : IDisposable
    {
        LoggerScope AllowedScopes { get; }

        void Configure(LoggerConfig loggerConfig);

        void Log(string message, DateTime date, LoggingLevel level = LoggingLevel.Debug, string connection = null);

        void Log(string message, Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null);

        void Log(Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null);

        void Log(ILoggable loggable, DateTime date, LoggingLevel level = LoggingLevel.Trading, string connection = null);

        List<LoggerEvent> GetHistory(DateTime from, DateTime to);

        void DeleteLogFilesExcept(DateTime from, DateTime to);
    }
}
