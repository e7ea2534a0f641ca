/*
 * Records bot log entries under a single lock. Each call stamps the platform's current UTC time,
 * adds the entry to an in-memory list, and appends a tab-separated line to a file named after the
 * logger in the configured folder. NewLog is then raised outside the lock. The list also serves as
 * the lock for folder changes, so a change made through ChangeFolderPath cannot land between
 * creating the directory and writing the file. History reads copy the matching entries under the
 * same lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.Logging
{
    /// <summary>
    /// A bot's log: each entry goes to its listeners (NewLog), to the bot's log file (one line each, in the configured
    /// folder) and to the history that the panel reads back by dates. Debug entries only while the bot's settings say so.
    /// </summary>
    internal class LocalCopyLogger : ILocalCopyLogger
    {
        private readonly LoggerConfig config;
        private readonly LocalCopyTradingBotSettings settings;
        /// <summary>
        /// history is also the lock object that guards the folder path and every file write.
        /// </summary>
        private readonly List<LocalCopyTradingLoggerEvent> history = new();

        public event EventHandler<LocalCopyTradingEventArgs> NewLog;

        public LocalCopyLogger(LoggerConfig config, LocalCopyTradingBotSettings settings)
        {
            this.config = config;
            this.settings = settings;
        }

        public void ChangeFolderPath(string folderPath)
        {
            lock (this.history)
                this.config.OutputFolderPath = folderPath;
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when callers leave callerName out,
        /// and that name goes into the file line.
        /// </summary>
        public void LogSystem(string connectionName, string message, [CallerMemberName] string callerName = null) =>
            this.Log(LoggingLevel.System, connectionName, message, callerName);

        public void LogTrading(string connectionName, string message, [CallerMemberName] string callerName = null) =>
            this.Log(LoggingLevel.Trading, connectionName, message, callerName);

        public void LogError(string connectionName, string errorText, PlaceOrderRequestParameters requestParameters = null, [CallerMemberName] string callerName = null) =>
            this.Log(LoggingLevel.Error, connectionName, errorText, callerName, requestParameters);

        public void DebugLog(string connectionName, string message, [CallerMemberName] string callerName = null)
        {
            // The setting is checked on every call, so turning debug logs on or off takes effect
            // from the next call.
            if (this.settings.DebugLogsEnabled)
                this.Log(LoggingLevel.Debug, connectionName, message, callerName);
        }

        /// <summary>
        /// Both ends of the range are inclusive, and from later than to gives an empty list. The
        /// copy lets callers iterate while other threads keep logging.
        /// </summary>
        public List<LocalCopyTradingLoggerEvent> GetHistory(DateTime from, DateTime to)
        {
            lock (this.history)
                return this.history.Where(e => e.Date >= from && e.Date <= to).ToList();
        }

        public void Dispose()
        {
            // Only the subscribers are cleared. Later Log calls still add to history and write the
            // file, but raise nothing.
            this.NewLog = null;
        }

        private void Log(LoggingLevel level, string connectionName, string message, string callerName, PlaceOrderRequestParameters request = null)
        {
            var loggerEvent = new LocalCopyTradingLoggerEvent
            {
                Date = Core.Instance.TimeUtils.DateTimeUtcNow,
                Type = level,
                Event = message,
                ConnectionName = connectionName,
                OrderRequestParameters = request,
            };
            lock (this.history)
            {
                this.history.Add(loggerEvent);
                try
                {
                    Directory.CreateDirectory(this.config.OutputFolderPath);
                    // Each line holds the round-trip "O" timestamp, level, connection, caller and
                    // message, separated by tabs and ending with the platform newline.
                    File.AppendAllText(Path.Combine(this.config.OutputFolderPath, this.config.LoggerName + ".log"),
                        $"{loggerEvent.Date:O}\t{level}\t{connectionName}\t{callerName}\t{message}{Environment.NewLine}");
                }
                catch (IOException ex)
                {
                    // Only IOException is caught and sent to the platform log. The entry stays in
                    // history, and listeners are still notified.
                    Core.Instance.Loggers.Log(ex);
                }
            }
            // Raised after the lock is released, so a slow handler does not hold up other threads
            // that are logging or reading history.
            this.NewLog?.Invoke(this, new LocalCopyTradingEventArgs(loggerEvent));
        }
    }
}
