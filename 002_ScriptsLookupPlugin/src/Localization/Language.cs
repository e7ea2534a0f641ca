// The indicator picker's node captions and setting names, named by its callers but missing from the folder; each
// gives its own name.
namespace ScriptsLookupPlugin
{
    internal static class Language
    {
        internal const string Recent = nameof(Recent);
        internal const string Favorites = nameof(Favorites);
        internal const string FavoriteSettingName = nameof(FavoriteSettingName);
        internal const string RecentSettingName = nameof(RecentSettingName);
    }
}
