using System;
using System.IO;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace PlatformHost
{
    /// <summary>The platform's part for loggers: configure a registered logger and log through Core.</summary>
    public static class LoggerCommands
    {
        public const string Usage = "log <logger> <folder> <keep-days> <message...>   configure a logger on a folder, keep its files of the last days, log, print the history";

        /// <summary>
        /// Configures the registered logger on the folder, deletes its log files older than keep-days,
        /// adds it to Core's loggers, logs the message through them, prints the history read back and
        /// disposes the logger.
        /// </summary>
        public static int Log(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 4 || !int.TryParse(args[2], out int keepDays) || keepDays < 0)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }

            var type = registry.Find("logger", args[0]);
            using var logger = (ILogger)Activator.CreateInstance(type);
            // The logger names its files after the folder path, so the path ends with a separator.
            logger.Configure(new LoggerConfig { LoggerName = type.FullName, OutputFolderPath = Path.GetFullPath(args[1]) + Path.DirectorySeparatorChar });
            var today = DateTime.UtcNow.Date;
            logger.DeleteLogFilesExcept(today.AddDays(-keepDays), today);

            Core.Instance.Loggers.Add(logger);
            try
            {
                Core.Instance.Loggers.Log(string.Join(" ", args.Skip(3)), LoggingLevel.System);
            }
            finally
            {
                Core.Instance.Loggers.Remove(logger);
            }

            foreach (var e in logger.GetHistory(today.AddDays(-keepDays), DateTime.UtcNow))
            {
                string details = e switch
                {
                    ApplicationLoggerEvent a => $" | {a.Message} | {a.ConnectionName}",
                    LocalCopyTradingLoggerEvent l => $" | {l.ConnectionName}",
                    _ => string.Empty,
                };
                Console.WriteLine($"{e.Date:yyyy-MM-dd HH:mm:ss.fff} {e.Type} {e.Event}{details}");
            }
            return 0;
        }
    }
}
