// The names of the indicator picker's saved setting groups, named by its callers but missing from the folder; each
// gives its own name.
namespace ScriptsLookupPlugin
{
    internal static class ScreenPluginsSettingsNames
    {
        internal const string FavoriteIndicators = nameof(FavoriteIndicators);
        internal const string RecentIndicators = nameof(RecentIndicators);
    }
}
