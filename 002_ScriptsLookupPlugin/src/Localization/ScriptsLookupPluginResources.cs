// The strategies picker's node captions, setting names and element id, named by its callers but missing from the
// folder; each gives its own name, so that the saved groups and the tree's nodes stay distinct and stable.
namespace ScriptsLookupPlugin
{
    internal static class ScriptsLookupPluginResources
    {
        internal const string StrategiesRecentlyUsedNodeName = nameof(StrategiesRecentlyUsedNodeName);
        internal const string StrategiesFavoriteNodeName = nameof(StrategiesFavoriteNodeName);
        internal const string FavoriteSettingItem = nameof(FavoriteSettingItem);
        internal const string RecentSettingItem = nameof(RecentSettingItem);
        internal const string FavoriteNodeName = nameof(FavoriteNodeName);
        internal const string RecentNodeName = nameof(RecentNodeName);
        internal const string TitleHeader = nameof(TitleHeader);
        internal const string Strategies = nameof(Strategies);
    }
}
