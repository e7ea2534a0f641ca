/*
 * Tests for the three log4net loggers, run against a throw-away temp folder. Each test configures
 * a logger on that folder, writes entries, then reads the daily .log file or the logger's own
 * history back. Entries are stored as one XML record per line, and the history reader parses those
 * lines. Today's file is deleted between loggers in a test so that each history holds only its own
 * entries. Dispose removes the folder with everything the loggers wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Log4NetLogger.Application;
using Log4NetLogger.LocalCopyTrading;
using Log4NetLogger.Strategy;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The log4net loggers (053). All in one class: they share log4net's repository, which the
    /// application logger shuts down on Dispose, so these tests must not run in parallel.
    /// </summary>
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder; the
        /// trailing separator is part of the path handed to the logger as OutputFolderPath.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "logger-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public void Dispose()
        {
            // A test that writes nothing leaves no folder, so the delete is guarded; the recursive
            // flag removes the log files with it.
            if (Directory.Exists(this.folder))
                Directory.Delete(this.folder, true);
        }

        private T Configure<T>(T logger) where T : ILogger
        {
            // Every call gets a fresh logger name, so loggers configured in one test, or left over
            // from earlier tests, never share a name in the one log4net repository.
            logger.Configure(new LoggerConfig { LoggerName = "test-" + Guid.NewGuid().ToString("N"), OutputFolderPath = this.folder });
            return logger;
        }

        /// <summary>
        /// Worked out on each read from the current day, not from an entry's date: the first test
        /// logs an entry dated years away yet reads it from today's file.
        /// </summary>
        private string TodayFile => Path.Combine(this.folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log");

        /// <summary>
        /// The smallest ILoggable, for the overload that takes an object instead of event and
        /// message strings.
        /// </summary>
        private sealed class Loggable : ILoggable
        {
            public string Event { get; init; }

            public string Message { get; init; }
        }

        [Fact]
        public void WritesOneXmlRecordPerEntryIntoTheDailyFile()
        {
            var logger = this.Configure(new ApplicationLog4NetLogger());
            var date = new DateTime(2026, 3, 4, 5, 6, 7, 890);

            logger.Log("order rejected", new InvalidOperationException("no margin"), date, LoggingLevel.Error, "demo");

            // Single proves that one Log call writes exactly one line, and that the line is a
            // complete XML element on its own.
            var record = XElement.Parse(File.ReadAllLines(this.TodayFile).Single());
            Assert.Equal("LoggerEvent", record.Name.LocalName);
            // The date is stored day first and to the millisecond, so the 890 ms of the logged
            // time survive.
            Assert.Equal("04.03.2026 05:06:07.890", record.Element("Date").Value);
            Assert.Equal("Error", record.Element("Type").Value);
            Assert.Equal("order rejected", record.Element("Event").Value);
            // Contains rather than Equal: the message holds the exception's text, perhaps with
            // more around it.
            Assert.Contains("no margin", record.Element("Message").Value);
            Assert.Equal("demo", record.Element("Connection").Value);
        }

        [Fact]
        public void EachLoggerReadsBackWhatItWrote()
        {
            var now = DateTime.Now;
            var app = this.Configure(new ApplicationLog4NetLogger());
            app.Log(new Loggable { Event = "connected", Message = "details" }, now, LoggingLevel.Trading, "demo");
            var read = Assert.IsType<ApplicationLoggerEvent>(app.GetHistory(now.AddHours(-1), now.AddHours(1)).Single());
            // The ILoggable's Event and Message, the connection name and the level all round-trip
            // into an ApplicationLoggerEvent.
            Assert.Equal(("connected", "details", "demo", LoggingLevel.Trading), (read.Event, read.Message, read.ConnectionName, read.Type));
            // Compared as text to the millisecond, because the stored format keeps nothing finer
            // and the ticks below it are lost.
            Assert.Equal(now.ToString("dd.MM.yyyy HH:mm:ss.fff"), read.Date.ToString("dd.MM.yyyy HH:mm:ss.fff"));
            // All three loggers write to the same daily file in the same folder, so it is cleared
            // before the next logger reads its history.
            File.Delete(this.TodayFile);

            var strategy = this.Configure(new StrategyLog4NetLogger());
            strategy.Log("strategy started", now, LoggingLevel.System);
            var strategyRead = strategy.GetHistory(now.AddHours(-1), now.AddHours(1)).Single();
            // Checks the exact type, whereas the other two loggers read back subclasses of
            // LoggerEvent.
            Assert.Equal(typeof(LoggerEvent), strategyRead.GetType());
            Assert.Equal(("strategy started", LoggingLevel.System), (strategyRead.Event, strategyRead.Type));
            strategy.Log(new Exception("strategy failed"), now, LoggingLevel.System);
            // The history now holds two entries, and the last is the exception, whose message
            // becomes the Event text.
            Assert.Equal("strategy failed", strategy.GetHistory(now.AddHours(-1), now.AddHours(1)).Last().Event);
            File.Delete(this.TodayFile);

            var copy = this.Configure(new LocalCopyTradingLog4NetLogger());
            copy.Log(new Exception("copy failed"), now, LoggingLevel.Error, "master");
            var copyRead = Assert.IsType<LocalCopyTradingLoggerEvent>(copy.GetHistory(now.AddHours(-1), now.AddHours(1)).Single());
            Assert.Equal(("copy failed", "master", LoggingLevel.Error), (copyRead.Event, copyRead.ConnectionName, copyRead.Type));
        }

        [Fact]
        public void HistoryKeepsOnlyEntriesWithinTheRangeAndSkipsABrokenRecord()
        {
            // Noon keeps every entry, from 30 minutes before to the time itself, inside the same
            // day.
            var now = DateTime.Today.AddHours(12);
            var logger = this.Configure(new ApplicationLog4NetLogger());
            logger.Log("too early", now.AddMinutes(-30), LoggingLevel.System);
            logger.Log("first", now.AddMinutes(-20), LoggingLevel.System);
            // A record whose date cannot be parsed is written straight into the file between two
            // good entries.
            File.AppendAllText(this.TodayFile, "<LoggerEvent><Date>not a date</Date></LoggerEvent>" + Environment.NewLine);
            logger.Log("second", now.AddMinutes(-10), LoggingLevel.System);
            logger.Log("too late", now, LoggingLevel.System);

            // The range runs from 25 to 5 minutes before noon: it cuts off the entries at 30
            // minutes before and at noon, keeps those at 20 and 10, and the broken line is skipped
            // rather than ending the read.
            var events = logger.GetHistory(now.AddMinutes(-25), now.AddMinutes(-5));

            Assert.Equal(new[] { "first", "second" }, events.Select(e => e.Event));
        }

        [Fact]
        public void CleanupDeletesDatedFilesOutsideTheRangeOnly()
        {
            var logger = this.Configure(new StrategyLog4NetLogger());
            // Nothing has been logged yet, so the folder is created here before the dated files
            // are written into it.
            Directory.CreateDirectory(this.folder);
            foreach (var name in new[] { "2020-01-01.log", "2020-01-05.log", "2020-01-06.log", "notes.log" })
                File.WriteAllText(Path.Combine(this.folder, name), string.Empty);

            // The start is noon on the 4th, yet the 5th stays; the end is midnight of the 6th, and
            // the 6th's file stays too. The file of the 1st goes, and notes.log, whose name is no
            // date, is left alone.
            logger.DeleteLogFilesExcept(new DateTime(2020, 1, 4, 12, 0, 0), new DateTime(2020, 1, 6));

            Assert.Equal(new[] { "2020-01-05.log", "2020-01-06.log", "notes.log" }, Directory.GetFiles(this.folder).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void DisposingTheApplicationLoggerClosesEveryLoggersAppender()
        {
            var strategy = this.Configure(new StrategyLog4NetLogger());
            var app = this.Configure(new ApplicationLog4NetLogger());
            strategy.Log("before", DateTime.Now, LoggingLevel.System);

            // Disposing the application logger shuts the shared repository down, which also closes
            // the strategy logger's appender.
            app.Dispose();
            strategy.Log("after", DateTime.Now, LoggingLevel.System);

            // Only the entry written before the dispose is in the file.
            Assert.Equal(new[] { "before" }, strategy.GetHistory(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)).Select(e => e.Event));
        }

        [Fact]
        public void LogCommandConfiguresARegisteredLoggerAndLogsThroughCore()
        {
            Directory.CreateDirectory(this.folder);
            File.WriteAllText(Path.Combine(this.folder, "2020-01-01.log"), string.Empty);
            // The registry is loaded from the test's output folder, where the logger modules are
            // found by name.
            var registry = ModuleRegistry.Load(AppContext.BaseDirectory);

            // The arguments are logger name, folder, level and message words; a level of "x" is
            // rejected with exit code 2.
            Assert.Equal(2, LoggerCommands.Log(registry, new[] { "ApplicationLog4NetLogger", this.folder, "x", "hello" }));
            // A numeric level succeeds with 0, and the message words after it are joined with a
            // space.
            Assert.Equal(0, LoggerCommands.Log(registry, new[] { "ApplicationLog4NetLogger", this.folder, "1", "hello", "there" }));

            // After the commands, the dated file from long before today is gone from the folder,
            // and today's file holds the message.
            Assert.False(File.Exists(Path.Combine(this.folder, "2020-01-01.log")));
            Assert.Contains("<Event>hello there</Event>", File.ReadAllText(this.TodayFile));
        }
    }
}
