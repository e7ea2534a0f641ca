/*
 * Writes the local copy trading record with the date, level, event text and connection. It writes
 * no message element and no exception text, which matches the fields
 * LocalCopyTradingLog4NetLogger.ParseLoggerEvent reads. Values come from the logical thread
 * context that GatherAdditionalData sets before each write.
 */
namespace Log4NetLogger.Layout
{
    using System;
    using System.Xml;

    using log4net;
    using log4net.Core;

    using global::Log4NetLogger.Properties;

    internal class LocalCopyTradingXmlMarkupFormatter : Layout_Base
    {
        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            writer.WriteStartElement(RootParentElement);

            writer.WriteStartElement(Time);
            writer.WriteString(((DateTime)LogicalThreadContext.Properties[Resources.TimeElementName]).ToString(CustomDateFormat));
            writer.WriteEndElement();

            writer.WriteStartElement(Type);
            writer.WriteString(LogicalThreadContext.Properties[Resources.TypeElementName].ToString());
            writer.WriteEndElement();

            var logLineBoby = LogicalThreadContext.Properties[Resources.LogRootClassElementName];
            writer.WriteStartElement(Event);
            // When the context holds no event text, the message log4net rendered for this call is
            // written instead.
            writer.WriteString(logLineBoby != null ? logLineBoby.ToString() : loggingEvent.RenderedMessage);
            writer.WriteEndElement();

            var connection = LogicalThreadContext.Properties[Resources.ConnectionElementName];
            writer.WriteStartElement(Connection);
            writer.WriteString(connection != null ? connection.ToString() : null);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
