/*
 * Reads and writes log records that hold a date, level, event text, nested message and connection
 * name. ApplicationXmlMarkupFormatter produces each record, and ParseLoggerEvent turns one stored
 * record back into an ApplicationLoggerEvent for the base class's history reader.
 */
namespace Log4NetLogger.Application
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using global::Log4NetLogger.Layout;

    using global::Log4NetLogger.Properties;

    using log4net;
    using log4net.Layout;

    using TradingPlatform.BusinessLayer;

    using Layout = global::Log4NetLogger.Layout.Layout_Base;

    /// <inheritdoc cref="ILogger" />
    public class ApplicationLog4NetLogger : Log4NetLogger
    {
        /// <summary>
        /// Type of logger, send <see cref="LoggerScope" /> to restrict what types of logs would be saved
        /// </summary>
        public override LoggerScope AllowedScopes => default;

        public override void Dispose()
        {
            // Shutting down the repository closes the appenders of every logger in that
            // repository, not only the one this instance configured.
            var logger = m_logger.Logger;
            logger.Repository.Shutdown();
            base.Dispose();
        }

        protected override XmlLayoutBase GetXmlLayout() => new ApplicationXmlMarkupFormatter();

        protected override LoggerEvent ParseLoggerEvent(string stringEvent)
        {
            // Descendants().Elements() collects the children of every element, so the root wrapper
            // itself is skipped. Each First below throws InvalidOperationException when its
            // element is missing, and GetHistory reports and skips that record.
            XElement[] elements = XDocument.Parse(stringEvent).Descendants().Elements().ToArray();
            LoggerEvent loggerEvent = new ApplicationLoggerEvent
            {
                Date = DateTime.ParseExact(elements.First(x => x.Name == Resources.TimeElementName).Value, Layout.CustomDateFormat, CultureInfo.CurrentCulture.DateTimeFormat),
                Event = elements.First(x => x.Name == Resources.LogRootClassElementName).Value,
                Message = elements.First(x => x.Name == Resources.LogNestedClassElementName).Value,
                Type = (LoggingLevel)Enum.Parse(typeof(LoggingLevel), elements.First(x => x.Name == Resources.TypeElementName).Value),
                ConnectionName = elements.First(x => x.Name == Resources.ConnectionElementName).Value
            };

            return loggerEvent;
        }
    }
}
