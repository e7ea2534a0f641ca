// The plug-in's string table: its getters are named by their callers but the table itself is not in the folder; each
// gives its own name (DESIGN.md "Hidden strings"), so that ids, keys, groups and names stay distinct and stable.
namespace App.Localization
{
    internal static class StringTable
    {
        internal static string PluginName() => nameof(PluginName);

        internal static string PluginTitle() => nameof(PluginTitle);

        internal static string TemplateName() => nameof(TemplateName);

        internal static string ScreenerFolder() => nameof(ScreenerFolder);

        internal static string OperandsParam() => nameof(OperandsParam);

        internal static string OperandsFilterParam() => nameof(OperandsFilterParam);

        internal static string TitleElement() => nameof(TitleElement);

        internal static string ScreenerContext() => nameof(ScreenerContext);

        internal static string OperandsGroup() => nameof(OperandsGroup);

        internal static string GroupSeparator() => nameof(GroupSeparator);

        internal static string ScriptsContext() => nameof(ScriptsContext);

        internal static string CommonFolder() => nameof(CommonFolder);

        internal static string FavoritesGroup() => nameof(FavoritesGroup);

        internal static string RecentGroup() => nameof(RecentGroup);

        internal static string RemoveFromFavorites() => nameof(RemoveFromFavorites);

        internal static string RemoveFromRecent() => nameof(RemoveFromRecent);

        internal static string ClearRecent() => nameof(ClearRecent);

        internal static string OpenInScriptEditor() => nameof(OpenInScriptEditor);
    }
}
