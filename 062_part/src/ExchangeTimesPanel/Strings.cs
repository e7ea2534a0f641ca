/*
 * Holds string getters whose values come from nameof. Each result is a compile-time constant equal
 * to the method's identifier, and every call returns the same interned string. Renaming a method
 * changes the text it returns, and any value stored or matched from it changes with it.
 */
namespace ExchangeTimesPanel
{
    /// <summary>The panel's hidden strings (named getters that the repo lacks): each returns its own name.</summary>
    internal static class Strings
    {
        /// <summary>
        /// Every getter here returns distinct text, since no two methods in this class share a
        /// name.
        /// </summary>
        internal static string AddRowScriptStart() => nameof(AddRowScriptStart);
        internal static string BeginTimeKey() => nameof(BeginTimeKey);
        internal static string ContainerHtml() => nameof(ContainerHtml);
        internal static string ContainerId() => nameof(ContainerId);
        internal static string ContextMenuKey() => nameof(ContextMenuKey);
        internal static string ContextMenuPluginName() => nameof(ContextMenuPluginName);
        internal static string CountdownFormat() => nameof(CountdownFormat);
        internal static string CountdownScriptEnd() => nameof(CountdownScriptEnd);
        internal static string CountdownScriptStart() => nameof(CountdownScriptStart);
        internal static string CountdownSeparator() => nameof(CountdownSeparator);
        internal static string CustomPropertyKey() => nameof(CustomPropertyKey);
        internal static string DocumentSelector() => nameof(DocumentSelector);
        internal static string EndTimeKey() => nameof(EndTimeKey);
        internal static string EventArguments() => nameof(EventArguments);
        internal static string ExchangeContextMenuEvent() => nameof(ExchangeContextMenuEvent);
        internal static string ExchangeKey() => nameof(ExchangeKey);
        internal static string ExchangesGroupKey() => nameof(ExchangesGroupKey);
        internal static string GroupKey() => nameof(GroupKey);
        internal static string HelpUrl() => nameof(HelpUrl);
        /// <summary>
        /// IndexSeparator returns its whole name, not a single character, so splitting on it splits
        /// only on that full word.
        /// </summary>
        internal static string IndexSeparator() => nameof(IndexSeparator);
        internal static string InsertRowScriptStart() => nameof(InsertRowScriptStart);
        internal static string MenuClickEvent() => nameof(MenuClickEvent);
        internal static string MenuParameter() => nameof(MenuParameter);
        internal static string PluginName() => nameof(PluginName);
        internal static string PluginShortName() => nameof(PluginShortName);
        internal static string PluginTitle() => nameof(PluginTitle);
        internal static string PositionParameter() => nameof(PositionParameter);
        internal static string RemoveRowScriptStart() => nameof(RemoveRowScriptStart);
        internal static string RenderTableScriptStart() => nameof(RenderTableScriptStart);
        internal static string RepositoryGroupKey() => nameof(RepositoryGroupKey);
        /// <summary>
        /// ScriptEnd and the ScriptStart getters are separate values. Example: AddRowScriptStart()
        /// followed by ScriptEnd() gives AddRowScriptStartScriptEnd.
        /// </summary>
        internal static string ScriptEnd() => nameof(ScriptEnd);
        internal static string TimeZoneKey() => nameof(TimeZoneKey);
        internal static string UpdateRowScriptStart() => nameof(UpdateRowScriptStart);
    }
}
