// Stand-in for the trading platform's API: a logger that writes each entry as one line of its file (in its folder,
// named after it) and reads its history back from that file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    internal sealed partial class FileLogger : ILogger
    {
        private readonly object sync = new object();
        private string path;

        public LoggerScope AllowedScopes { get; private set; } = LoggerScope.File;

        public void Configure(LoggerConfig loggerConfig)
        {
            this.AllowedScopes = loggerConfig.Scope;
            Directory.CreateDirectory(loggerConfig.OutputFolderPath);
            this.path = Path.Combine(loggerConfig.OutputFolderPath, loggerConfig.LoggerName + ".log");
        }

        public void Log(string message, DateTime date, LoggingLevel level = LoggingLevel.Debug, string connection = null)
        {
            var line = string.Join("\t", date.ToString("o", CultureInfo.InvariantCulture), level, (message ?? string.Empty).Replace("\r", " ").Replace("\n", " "));
            lock (this.sync)
                File.AppendAllLines(this.path, new[] { line });
        }

        public void Log(string message, Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null) =>
            this.Log(message + ": " + exception?.Message, date, level, connection);

        public void Log(Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null) =>
            this.Log(exception?.Message, date, level, connection);

        public void Log(ILoggable loggable, DateTime date, LoggingLevel level = LoggingLevel.Trading, string connection = null) =>
            this.Log(loggable.Message, date, level, connection);

        public List<LoggerEvent> GetHistory(DateTime from, DateTime to)
        {
            string[] lines;
            lock (this.sync)
                lines = File.Exists(this.path) ? File.ReadAllLines(this.path) : Array.Empty<string>();
            return lines.Select(l => l.Split('\t', 3)).Where(p => p.Length == 3).Select(p => new LoggerEvent
            {
                Date = DateTime.Parse(p[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
                Type = Enum.Parse<LoggingLevel>(p[1]),
                Event = p[2],
            }).Where(e => e.Date >= from && e.Date <= to).ToList();
        }

        public void DeleteLogFilesExcept(DateTime from, DateTime to)
        {
        }

        public void Dispose()
        {
        }
    }
}
