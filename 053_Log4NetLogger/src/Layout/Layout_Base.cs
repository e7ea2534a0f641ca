/*
 * Shared base for the XML layouts: it fixes the element names each formatter writes and the
 * millisecond-precision date format that formatters write and the logger parsers read back.
 */
namespace Log4NetLogger.Layout
{
    using global::Log4NetLogger.Properties;

    using log4net.Layout;

    internal abstract class Layout_Base : XmlLayoutBase
    {
        //XML element names
        public const string RootParentElement = "LoggerEvent";

        public const string Time = "Date";

        public const string Type = "Type";

        public const string Event = "Event";

        public const string Message = "Message";

        public const string Connection = "Connection";

        /// <summary>
        /// Definition of the date format
        /// </summary>
        public const string CustomDateFormat = "dd.MM.yyyy HH:mm:ss.fff";
    }
}
