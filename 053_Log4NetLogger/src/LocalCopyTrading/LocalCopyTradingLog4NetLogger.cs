/*
 * Local copy trading logger: it pairs LocalCopyTradingXmlMarkupFormatter with a parser that turns
 * one stored record into a LocalCopyTradingLoggerEvent. The parser reads the date, event text,
 * level and connection name, and no message, because that layout writes none.
 */
namespace Log4NetLogger.LocalCopyTrading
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
    public class LocalCopyTradingLog4NetLogger : Log4NetLogger
    {
        /// <summary>
        /// Type of logger, send <see cref="LoggerScope" /> to restrict what types of logs would be saved
        /// </summary>
        public override LoggerScope AllowedScopes => default;

        protected override XmlLayoutBase GetXmlLayout() => new LocalCopyTradingXmlMarkupFormatter();

        protected override LoggerEvent ParseLoggerEvent(string stringEvent)
        {
            XElement[] elements = XDocument.Parse(stringEvent).Descendants().Elements().ToArray();
            // Enum.Parse expects the level name the formatter stored from LoggingLevel.ToString.
            // Any First that finds no match throws, and GetHistory reports and skips that record.
            LoggerEvent loggerEvent = new LocalCopyTradingLoggerEvent
            {
                Date = DateTime.ParseExact(elements.First(x => x.Name == Resources.TimeElementName).Value, Layout.CustomDateFormat, CultureInfo.CurrentCulture.DateTimeFormat),
                Event = elements.First(x => x.Name == Resources.LogRootClassElementName).Value,
                Type = (LoggingLevel)Enum.Parse(typeof(LoggingLevel), elements.First(x => x.Name == Resources.TypeElementName).Value),
                ConnectionName = elements.First(x => x.Name == Resources.ConnectionElementName).Value
            };

            return loggerEvent;
        }
    }
}
