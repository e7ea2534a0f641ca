/*
 * Strategy logger: it pairs StrategyXmlMarkupFormatter with a parser that rebuilds a plain
 * LoggerEvent from the date, event text and level. These are the only fields that layout writes,
 * so no connection or nested message is read.
 */
namespace Log4NetLogger.Strategy
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    using global::Log4NetLogger.Layout;

    using global::Log4NetLogger.Properties;

    using log4net.Layout;

    using TradingPlatform.BusinessLayer;

    using Layout = global::Log4NetLogger.Layout.Layout_Base;

    /// <inheritdoc cref="ILogger" />
    public class StrategyLog4NetLogger : Log4NetLogger
    {
        /// <summary>
        /// Type of logger, send <see cref="LoggerScope" /> to restrict what types of logs would be saved
        /// </summary>
        public override LoggerScope AllowedScopes => default;

        protected override XmlLayoutBase GetXmlLayout() => new StrategyXmlMarkupFormatter();

        protected override LoggerEvent ParseLoggerEvent(string stringEvent)
        {
            // Each First throws InvalidOperationException when its element is absent, and
            // Enum.Parse throws for a level name not in LoggingLevel; GetHistory reports and skips
            // such a record.
            XElement[] elements = XDocument.Parse(stringEvent).Descendants().Elements().ToArray();
            LoggerEvent loggerEvent = new LoggerEvent
            {
                Date = DateTime.ParseExact(elements.First(x => x.Name == Resources.TimeElementName).Value, Layout.CustomDateFormat, CultureInfo.CurrentCulture.DateTimeFormat),
                Event = elements.First(x => x.Name == Resources.LogRootClassElementName).Value,
                Type = (LoggingLevel)Enum.Parse(typeof(LoggingLevel), elements.First(x => x.Name == Resources.TypeElementName).Value)
            };

            return loggerEvent;
        }
    }
}
