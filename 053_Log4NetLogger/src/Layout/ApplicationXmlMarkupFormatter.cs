/*
 * Formats one log4net event as an XML record whose values come from the logical thread context,
 * which GatherAdditionalData fills just before each write. The record holds the date, level, event
 * text, message with any exception appended, and connection. This is the shape
 * ApplicationLog4NetLogger.ParseLoggerEvent reads back.
 */
namespace Log4NetLogger.Layout
{
    using System;
    using System.Xml;

    using log4net;
    using log4net.Core;

    using global::Log4NetLogger.Properties;

    internal class ApplicationXmlMarkupFormatter : Layout_Base
    {
        protected override void FormatXml(XmlWriter writer, LoggingEvent loggingEvent)
        {
            writer.WriteStartElement(RootParentElement);

            writer.WriteStartElement(Time);
            // Unboxing throws when no date was stored in the context, so every write must go
            // through GatherAdditionalData first.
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

            var message = LogicalThreadContext.Properties[Resources.LogNestedClassElementName];
            writer.WriteStartElement(Message);
            string writtenMessage = string.Empty;

            if (!string.IsNullOrEmpty(message != null ? message.ToString() : null))
            {
                writtenMessage = message.ToString();
            }

            if (loggingEvent.ExceptionObject != null)
            {
                // Stack-trace newlines become the break-line resource because the history reader
                // joins a record's lines with ReadLine, which drops newline characters.
                writtenMessage += Resources.BreakLine
                    + loggingEvent.ExceptionObject.Message
                    + (loggingEvent.ExceptionObject.StackTrace?.Replace(System.Environment.NewLine, Resources.BreakLine) ?? string.Empty);
            }

            writer.WriteString(writtenMessage);
            writer.WriteEndElement();

            var connection = LogicalThreadContext.Properties[Resources.ConnectionElementName];
            writer.WriteStartElement(Connection);
            // A null connection writes no text, leaving an empty element that parses back as an
            // empty name.
            writer.WriteString(connection != null ? connection.ToString() : null);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
