/*
 * Writes the strategy record with only the date, level and event text; connection, nested message
 * and exception are not written. StrategyLog4NetLogger.ParseLoggerEvent reads back just those
 * three fields.
 */
namespace Log4NetLogger.Layout
{
    using System;
    using System.Xml;

    using log4net;
    using log4net.Core;

    using global::Log4NetLogger.Properties;

    internal class StrategyXmlMarkupFormatter : Layout_Base
    {
        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            writer.WriteStartElement(RootParentElement);

            writer.WriteStartElement(Time);
            writer.WriteString(((DateTime)LogicalThreadContext.Properties[Resources.TimeElementName]).ToString(CustomDateFormat));
            writer.WriteEndElement();

            writer.WriteStartElement(Type);
            // ToString on the stored level throws when GatherAdditionalData has not run on this
            // logical call flow.
            writer.WriteString(LogicalThreadContext.Properties[Resources.TypeElementName].ToString());
            writer.WriteEndElement();

            var logLineBoby = LogicalThreadContext.Properties[Resources.LogRootClassElementName];
            writer.WriteStartElement(Event);
            writer.WriteString(logLineBoby != null ? logLineBoby.ToString() : loggingEvent.RenderedMessage);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
