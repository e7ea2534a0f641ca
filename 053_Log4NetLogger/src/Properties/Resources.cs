namespace Log4NetLogger.Properties
{
    using global::Log4NetLogger.Layout;

    /// <summary>
    /// The logger's resources: how log files are named, where a record ends, and the names under
    /// which the context values and XML elements are kept. The element names are the layout's own
    /// (<see cref="Layout_Base" />), so that what the formatters write is what the parsers look up.
    /// </summary>
    internal class Resources
    {
        private Resources()
        {
        }

        /// <summary>Date format of a log file's name (without its extension), as the appender rolls it daily.</summary>
        internal static string LogFileAppenderDateFormat => "yyyy-MM-dd";

        /// <summary>Closing tag that ends each written record.</summary>
        internal static string LogLayoutPattern => "</" + Layout_Base.RootParentElement + ">";

        /// <summary>Appended to the output folder to form the appender's file; the date goes before its extension.</summary>
        internal static string LogAllInserter => ".log";

        internal static string ErrorClearingLogFiles => "Error clearing log files";

        /// <summary>Stands for a line break inside a record's message.</summary>
        internal static string BreakLine => " | ";

        internal static string TimeElementName => Layout_Base.Time;

        internal static string TypeElementName => Layout_Base.Type;

        internal static string ConnectionElementName => Layout_Base.Connection;

        internal static string LogRootClassElementName => Layout_Base.Event;

        internal static string LogNestedClassElementName => Layout_Base.Message;
    }
}
