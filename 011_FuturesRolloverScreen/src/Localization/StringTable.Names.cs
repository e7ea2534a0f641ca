namespace Localization
{
    /// <summary>
    /// Getters that the view model calls by name and the table doesn't hold: each gives its own name.
    /// </summary>
    internal partial class StringTable
    {
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string LoggerName() => nameof(LoggerName);
        internal static string NoConnectionsError() => nameof(NoConnectionsError);
        internal static string NoSelectedConnectionsError() => nameof(NoSelectedConnectionsError);
        internal static string NoPluginsMessage() => nameof(NoPluginsMessage);
        internal static string NoPluginsSeparator() => nameof(NoPluginsSeparator);
        internal static string ResultSeparator() => nameof(ResultSeparator);
        internal static string RolloverResultTitle() => nameof(RolloverResultTitle);
        internal static string SymbolsRolledMessage() => nameof(SymbolsRolledMessage);
    }
}
