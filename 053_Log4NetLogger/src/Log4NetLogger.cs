/*
 * Base file logger. Configure attaches a daily rolling file appender, with an XML layout chosen by
 * the subclass, to a named log4net logger. Each Log overload first stores the date, level,
 * connection and event text in the log4net logical thread context, and the layout reads them while
 * formatting that same write. GetHistory reads the dated .log files in the output folder back
 * through the subclass's ParseLoggerEvent, and DeleteLogFilesExcept removes files dated outside a
 * kept range. Configure must run first, since it sets both the logger and the output folder.
 */
namespace Log4NetLogger
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using global::Log4NetLogger.Properties;

    using log4net;
    using log4net.Appender;
    using log4net.Layout;
    using log4net.Repository.Hierarchy;
    using log4net.Util;

    using TradingPlatform.BusinessLayer;

    /// <inheritdoc cref="ILogger" />
    public abstract class Log4NetLogger : ILogger, IDisposable
    {
        /// <summary>
        /// History and cleanup only look at top-level files with this extension whose name parses
        /// as a date.
        /// </summary>
        private const string LogFilePattern = "*.log";

        private const string CalendarRollingPattern = "yyyy-MM-dd";

        /// <summary>
        /// Set by Configure; while it is null or empty, history returns no events and cleanup does
        /// nothing.
        /// </summary>
        private string outputFolder;

        /// <summary>
        /// Null until Configure runs, so the Log overloads throw NullReferenceException if called
        /// before that.
        /// </summary>
        private protected ILog m_logger;

        /// <summary>
        /// Type of logger, send <see cref="LoggerScope" /> to restrict what types of logs would be saved
        /// </summary>
        public abstract LoggerScope AllowedScopes { get; }

        /// <summary>
        /// Configures logger
        /// </summary>
        /// <param name="loggerConfig"><see cref="LoggerConfig" /></param>
        public void Configure(LoggerConfig loggerConfig)
        {
            this.outputFolder = loggerConfig.OutputFolderPath;
            // LogManager returns the same logger for the same name, and each Configure call
            // attaches one more appender to it, so call it once per logger name.
            this.m_logger = LogManager.GetLogger(loggerConfig.LoggerName);
            var layout = GetXmlLayout();
            layout.ActivateOptions();
            // The appender builds its file name from outputFolder when it is activated, which is
            // why that field is stored before the appender is created.
            var appender = this.CreateAppender();
            appender.Layout = layout;
            appender.ActivateOptions();

            if (this.m_logger.Logger is log4net.Repository.Hierarchy.Logger logger)
            {
                logger.AddAppender(appender);
            }

            var hierarchy = (Hierarchy)LogManager.GetRepository();
            // The root level applies to every logger in this repository that sets no level of its
            // own; at Debug, all the Debug, Info and Error calls below pass.
            hierarchy.Root.Level = log4net.Core.Level.Debug;
            hierarchy.Configured = true;
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
        }

        public void Log(string message, DateTime date, LoggingLevel level = LoggingLevel.Debug, string connection = null)
        {
            // The context must be filled before the log4net call because the layout reads it while
            // formatting this entry. A level not listed in the switch still updates the context
            // but writes nothing.
            this.GatherAdditionalData(date, level, connection, message);
            // Trading and System share Info, and Debug and Order share Debug, so the stored level
            // text, not the log4net level, tells them apart in the record.
            switch (level)
            {
                case LoggingLevel.Trading:
                case LoggingLevel.System:
                    this.m_logger.Info(message);
                    break;
                case LoggingLevel.Error:
                    this.m_logger.Error(message);
                    break;
                case LoggingLevel.Debug:
                case LoggingLevel.Order:
                    this.m_logger.Debug(message);
                    break;
            }
        }

        /// <summary>
        /// Write to log
        /// </summary>
        /// <param name="message">Logging message</param>
        /// <param name="exception">Exception, that need to be logged</param>
        /// <param name="date">Date of the log line</param>
        /// <param name="level"><see cref="LoggingLevel" /></param>
        /// <param name="connection">Pass connection info</param>
        public void Log(string message, Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null)
        {
            // Here the exception reaches the layout through the event, and only the application
            // layout appends its message and stack trace.
            this.GatherAdditionalData(date, level, connection, message);
            // Trading and System entries are written at Info level.
            switch (level)
            {
                case LoggingLevel.Trading:
                case LoggingLevel.System:
                    this.m_logger.Info(message, exception);
                    break;
                case LoggingLevel.Error:
                    this.m_logger.Error(message, exception);
                    break;
                case LoggingLevel.Debug:
                case LoggingLevel.Order:
                    this.m_logger.Debug(message, exception);
                    break;
            }
        }

        /// <summary>
        /// Write to log
        /// </summary>
        /// <param name="exception">Exception, that need to be logged</param>
        /// <param name="date">Date of the log line</param>
        /// <param name="level"><see cref="LoggingLevel" /></param>
        /// <param name="connection">Pass connection info</param>
        public void Log(Exception exception, DateTime date, LoggingLevel level = LoggingLevel.Error, string connection = null)
        {
            // The exception's message becomes the event text while the log4net message is empty. A
            // null exception throws here, before anything is written.
            this.GatherAdditionalData(date, level, connection, exception.Message);
            switch (level)
            {
                case LoggingLevel.Trading:
                case LoggingLevel.System:
                    this.m_logger.Info(string.Empty, exception);
                    break;
                case LoggingLevel.Error:
                    this.m_logger.Error(string.Empty, exception);
                    break;
                case LoggingLevel.Debug:
                case LoggingLevel.Order:
                    this.m_logger.Debug(string.Empty, exception);
                    break;
            }
        }

        /// <summary>
        /// Writes to log <see cref="ILoggable" /> message
        /// </summary>
        /// <param name="loggable">Record to be logged</param>
        /// <param name="date">Date of the log line</param>
        /// <param name="level"><see cref="LoggingLevel" /></param>
        /// <param name="connection">Pass connection info</param>
        public void Log(ILoggable loggable, DateTime date, LoggingLevel level = LoggingLevel.Trading, string connection = null)
        {
            // With a loggable, both the event and the nested message come from it; the rendered
            // object is only a fallback that the layout uses when loggable.Event is null.
            this.GatherAdditionalData(date, level, connection, null, loggable);
            switch (level)
            {
                case LoggingLevel.Trading:
                case LoggingLevel.System:
                    this.m_logger.Info(loggable);
                    break;
                case LoggingLevel.Error:
                    this.m_logger.Error(loggable);
                    break;
                case LoggingLevel.Debug:
                case LoggingLevel.Order:
                    this.m_logger.Debug(loggable);
                    break;
            }
        }

        /// <summary>
        /// Returns log history
        /// </summary>
        /// <param name="from">Date from</param>
        /// <param name="to">Date to</param>
        public List<LoggerEvent> GetHistory(DateTime from, DateTime to)
        {
            List<LoggerEvent> loggerEvents = new List<LoggerEvent>();
            var folderPath = this.outputFolder;

            if (string.IsNullOrEmpty(folderPath)) return loggerEvents;
            if (!Directory.Exists(folderPath)) return loggerEvents;

            var logFiles = Directory.GetFiles(folderPath, LogFilePattern, SearchOption.TopDirectoryOnly);

            foreach (var logFile in logFiles)
            {
                try
                {
                    var fileName = Path.GetFileNameWithoutExtension(logFile);
                    // Files whose name without extension does not parse with the appender date
                    // format are ignored.
                    if (!DateTime.TryParseExact(fileName, Resources.LogFileAppenderDateFormat, new DateTimeFormatInfo(), System.Globalization.DateTimeStyles.None, out var logDate)) continue;

                    // Only the Date part is compared below, and DateTime comparison ignores Kind,
                    // so marking it UTC does not change which files are read.
                    logDate = DateTime.SpecifyKind(logDate, DateTimeKind.Utc);

                    // A file is read only when its day lies within from.Date to to.Date. For a
                    // file of day D, a to on D-1 or a from on D+1 skips it, while a from late on D
                    // still reads it.
                    if (to.Date < logDate.Date || from.Date >= logDate.AddDays(1).Date) continue;

                    // The file is opened read-only and shared for writing, so the appender can
                    // keep writing; a file that cannot be opened is logged by the outer catch.
                    using (FileStream fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader reader = new StreamReader(fs))
                        {
                            string stringEvent = string.Empty;
                            while (!reader.EndOfStream)
                            {
                                // ReadLine drops line breaks, so a record spread over several
                                // lines is joined without separators until the text ends with the
                                // layout's closing pattern.
                                stringEvent += reader.ReadLine();
                                if (stringEvent.EndsWith(Resources.LogLayoutPattern))
                                {
                                    try
                                    {
                                        LoggerEvent loggerEvent = this.ParseLoggerEvent(stringEvent);
                                        // continue skips a record earlier than from, and the
                                        // finally still clears the buffer. break stops reading
                                        // this file at the first record later than to, which
                                        // relies on records being in time order within a file.
                                        if (loggerEvent.Date < from) continue;
                                        if (loggerEvent.Date > to) break;
                                        loggerEvents.Add(loggerEvent);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A record that fails to parse is reported and skipped,
                                        // and the finally clears the buffer so the next record
                                        // starts fresh.
                                        Core.Instance.Loggers.Log(ex);
                                    }
                                    finally
                                    {
                                        stringEvent = string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reading goes on with the next file, and events already collected from
                    // earlier files are kept.
                    Core.Instance.Loggers.Log(ex);
                }
            }

            return loggerEvents;
        }

        /// <summary>
        /// Deletes each dated log file whose day lies outside from.Date to to.Date, inclusive;
        /// files whose names are not dates are kept. The whole loop sits in one try, so the first
        /// failing delete stops the pass and leaves later files in place.
        /// </summary>
        public void DeleteLogFilesExcept(DateTime from, DateTime to)
        {
            var folderPath = this.outputFolder;

            if (string.IsNullOrEmpty(folderPath))
            {
                return;
            }

            if (!Directory.Exists(folderPath)) return;

            var logFiles = Directory.GetFiles(folderPath, LogFilePattern, SearchOption.TopDirectoryOnly);

            try
            {
                foreach (var logFile in logFiles)
                {
                    var fileName = Path.GetFileNameWithoutExtension(logFile);
                    if (!DateTime.TryParseExact(fileName, Resources.LogFileAppenderDateFormat, new DateTimeFormatInfo(), System.Globalization.DateTimeStyles.None, out var logDate)) continue;

                    logDate = DateTime.SpecifyKind(logDate, DateTimeKind.Utc);

                    // For a range from day D to day D+2, the files of D, D+1 and D+2 stay, and
                    // files of D-1 or D+3 are removed.
                    var shouldLeave = logDate.Date >= from.Date && logDate.Date <= to.Date;

                    if (shouldLeave) continue;

                    File.Delete(logFile);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, Resources.ErrorClearingLogFiles, LoggingLevel.Error);
            }
        }

        /// <summary>
        /// Returns the layout whose record shape ParseLoggerEvent must be able to read back.
        /// </summary>
        protected abstract XmlLayoutBase GetXmlLayout();

        /// <summary>
        /// Receives one complete record as GetHistory accumulated it; throwing makes GetHistory
        /// skip just that record.
        /// </summary>
        protected abstract LoggerEvent ParseLoggerEvent(string stringEvent);

        /// <summary>
        /// All five keys are set on every call, so a value from an earlier entry on the same
        /// logical flow is not carried into the next. Without a loggable, the message is the event
        /// text and the nested message is empty.
        /// </summary>
        protected void GatherAdditionalData(DateTime date, LoggingLevel type, string connection, string message, ILoggable loggable = null)
        {
            LogicalThreadContext.Properties[Resources.TimeElementName] = date;
            LogicalThreadContext.Properties[Resources.TypeElementName] = type.ToString();
            LogicalThreadContext.Properties[Resources.ConnectionElementName] = connection;

            if (loggable != null)
            {
                LogicalThreadContext.Properties[Resources.LogRootClassElementName] = loggable.Event;
                LogicalThreadContext.Properties[Resources.LogNestedClassElementName] = loggable.Message;
            }
            else
            {
                LogicalThreadContext.Properties[Resources.LogRootClassElementName] = message;
                LogicalThreadContext.Properties[Resources.LogNestedClassElementName] = string.Empty;
            }
        }

        /// <summary>
        /// The file name is the folder joined directly to a resource suffix, so the folder path
        /// must end with a separator; the date goes before that suffix's extension, giving the
        /// dated *.log files that history and cleanup read. MinimalLock lets other readers open the
        /// file between writes.
        /// </summary>
        private AppenderSkeleton CreateAppender()
        {
            // Date rolling with this pattern starts a new file when the calendar day changes, and
            // AppendToFile keeps adding to the current day's file after a restart.
            RollingFileAppender appender = new RollingFileAppender
            {
                LockingModel = new FileAppender.MinimalLock(),
                AppendToFile = true,
                DatePattern = CalendarRollingPattern,
                File = this.outputFolder + Resources.LogAllInserter,
                Encoding = Encoding.UTF8,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                StaticLogFileName = false,
                PreserveLogFileNameExtension = true
            };

            return appender;
        }
    }
}
