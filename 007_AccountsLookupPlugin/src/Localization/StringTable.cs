// The plug-in's string table: its getters are named by their callers but the table itself is not in the folder; each
// gives its own name (DESIGN.md "Hidden strings"), so that ids, keys and setting names stay distinct and stable.
namespace Localization;

/// <summary>
/// nameof produces a constant string, so every getter returns the same interned string on each call
/// without any lookup. Because these are methods rather than const fields, their results cannot
/// appear in switch case labels or attribute arguments.
/// </summary>
internal static class StringTable
{
    /// <summary>
    /// The result is exactly the method's name, so AccountDetailsButtonId() returns
    /// "AccountDetailsButtonId". Renaming a method changes its value wherever that value is
    /// compared or stored.
    /// </summary>
    internal static string AccountDetailsButtonId() => nameof(AccountDetailsButtonId);

    internal static string AccountDetailsPluginName() => nameof(AccountDetailsPluginName);

    internal static string AccountDetailsStatusElementId() => nameof(AccountDetailsStatusElementId);

    internal static string AccountFilterKey() => nameof(AccountFilterKey);

    internal static string AccountKey() => nameof(AccountKey);

    internal static string AccountSelectedActionKey() => nameof(AccountSelectedActionKey);

    internal static string AccountsNotFoundForConnection() => nameof(AccountsNotFoundForConnection);

    internal static string CheckedClass() => nameof(CheckedClass);

    internal static string ClearRecent() => nameof(ClearRecent);

    internal static string CloseButtonId() => nameof(CloseButtonId);

    internal static string CloseTitle() => nameof(CloseTitle);

    internal static string CollapseAllButtonId() => nameof(CollapseAllButtonId);

    internal static string CollapseAllTooltip() => nameof(CollapseAllTooltip);

    internal static string ConnectionIdKey() => nameof(ConnectionIdKey);

    internal static string DoubleClass() => nameof(DoubleClass);

    /// <summary>
    /// Values used as stored keys take the method name as the key. A column setting saved under
    /// DoubleColumnsSetting() is stored under the text "DoubleColumnsSetting".
    /// </summary>
    internal static string DoubleColumnsSetting() => nameof(DoubleColumnsSetting);

    internal static string ExpandAllButtonId() => nameof(ExpandAllButtonId);

    internal static string ExpandAllTooltip() => nameof(ExpandAllTooltip);

    internal static string ExpandFirstLevelButtonId() => nameof(ExpandFirstLevelButtonId);

    internal static string ExpandFirstLevelTooltip() => nameof(ExpandFirstLevelTooltip);

    internal static string FavoritesPinTag() => nameof(FavoritesPinTag);

    internal static string FavoritesPinTitle() => nameof(FavoritesPinTitle);

    /// <summary>
    /// Renaming FavoritesSetting (or RecentSetting below) changes the key, so values saved under
    /// the earlier name are no longer found.
    /// </summary>
    internal static string FavoritesSetting() => nameof(FavoritesSetting);

    internal static string FilterButtonsPanelClass() => nameof(FilterButtonsPanelClass);

    internal static string FilterButtonsPanelId() => nameof(FilterButtonsPanelId);

    internal static string FilterConnectionsButtonId() => nameof(FilterConnectionsButtonId);

    internal static string FiltrationKey() => nameof(FiltrationKey);

    internal static string HelpUrl() => nameof(HelpUrl);

    internal static string LocalizationGroup() => nameof(LocalizationGroup);

    internal static string LockedGlyph() => nameof(LockedGlyph);

    internal static string LookUpTreeId() => nameof(LookUpTreeId);

    internal static string NoResults() => nameof(NoResults);

    internal static string ParentPluginKey() => nameof(ParentPluginKey);

    internal static string PluginName() => nameof(PluginName);

    internal static string PluginNotFoundMessage() => nameof(PluginNotFoundMessage);

    internal static string PluginTitle() => nameof(PluginTitle);

    internal static string RecentPinTag() => nameof(RecentPinTag);

    internal static string RecentPinTitle() => nameof(RecentPinTitle);

    internal static string RecentSetting() => nameof(RecentSetting);

    internal static string RemoveFromFavorites() => nameof(RemoveFromFavorites);

    internal static string RemoveFromRecent() => nameof(RemoveFromRecent);

    internal static string SaveForLater() => nameof(SaveForLater);

    /// <summary>
    /// SearchEventType and SearchEventValue return different strings, "SearchEventType" and
    /// "SearchEventValue", so code matching one never matches the other.
    /// </summary>
    internal static string SearchEventType() => nameof(SearchEventType);

    internal static string SearchEventValue() => nameof(SearchEventValue);

    internal static string SearchInputId() => nameof(SearchInputId);

    internal static string SearchPlaceholder() => nameof(SearchPlaceholder);

    internal static string ToolbarId() => nameof(ToolbarId);
}
