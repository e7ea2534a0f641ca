/*
 * Supplies the module's text values through parameterless static getters, each returning its own
 * identifier as fixed by nameof at compile time. The class holds no state, so the getters can be
 * called in any order and from any thread.
 */
namespace StringTables
{
    // The module's string table, which the folder lacks (names, element ids, parameter and setting keys, texts): each
    // getter gives its own name.
    internal static class StringTable
    {
        /// <summary>
        /// BrandingConnectionsKey() returns "BrandingConnectionsKey"; renaming any getter here
        /// changes the returned text for every caller at once.
        /// </summary>
        internal static string BrandingConnectionsKey() => nameof(BrandingConnectionsKey);
        internal static string BuildConnectionWindowParam() => nameof(BuildConnectionWindowParam);
        internal static string ConnectionInfoParam() => nameof(ConnectionInfoParam);
        internal static string EmptyListLabelId() => nameof(EmptyListLabelId);
        internal static string EmptyListText() => nameof(EmptyListText);
        internal static string GeneralSettingsGroupName() => nameof(GeneralSettingsGroupName);
        internal static string GroupsContainerId() => nameof(GroupsContainerId);
        /// <summary>
        /// HelpUrl() returns the bare word "HelpUrl", which has no scheme or host, so Uri.TryCreate
        /// with UriKind.Absolute rejects it.
        /// </summary>
        internal static string HelpUrl() => nameof(HelpUrl);
        internal static string LocalizationHeader() => nameof(LocalizationHeader);
        internal static string PluginName() => nameof(PluginName);
        internal static string PluginTitle() => nameof(PluginTitle);
        internal static string SearchTextBoxId() => nameof(SearchTextBoxId);
        internal static string VendorSuffix() => nameof(VendorSuffix);
        /// <summary>
        /// The results come from method calls, not constants, so they can't serve as attribute
        /// arguments or switch case labels.
        /// </summary>
        internal static string ContextMenuClass() => nameof(ContextMenuClass);
        /// <summary>
        /// From here each getter's name is a single character, and it returns that one-character
        /// string, e.g. 쑽() returns "쑽", so the result's Length is always 1.
        /// </summary>
        internal static string 쑽() => nameof(쑽);
        internal static string 쑾() => nameof(쑾);
        internal static string 쒀() => nameof(쒀);
        internal static string 쒁() => nameof(쒁);
        internal static string 쒂() => nameof(쒂);
        internal static string 쒃() => nameof(쒃);
        internal static string 쒄() => nameof(쒄);
        internal static string 쒊() => nameof(쒊);
        internal static string 쒌() => nameof(쒌);
        internal static string 쒍() => nameof(쒍);
        internal static string 쒏() => nameof(쒏);
        internal static string 쒓() => nameof(쒓);
        internal static string 쒜() => nameof(쒜);
        internal static string 쒝() => nameof(쒝);
        internal static string 쒥() => nameof(쒥);
        internal static string 쒦() => nameof(쒦);
        internal static string 쒩() => nameof(쒩);
        internal static string 쒮() => nameof(쒮);
        internal static string 쒰() => nameof(쒰);
        internal static string 쒷() => nameof(쒷);
        internal static string 쒹() => nameof(쒹);
        internal static string 쒾() => nameof(쒾);
        internal static string 쒿() => nameof(쒿);
        internal static string 쓁() => nameof(쓁);
        internal static string 쓅() => nameof(쓅);
        internal static string 쓈() => nameof(쓈);
        internal static string 쓉() => nameof(쓉);
        internal static string 쓎() => nameof(쓎);
        internal static string 쓏() => nameof(쓏);
        internal static string 쓗() => nameof(쓗);
        internal static string 쓙() => nameof(쓙);
        internal static string 쓛() => nameof(쓛);
        internal static string 쓝() => nameof(쓝);
        internal static string 쓤() => nameof(쓤);
        internal static string 쓦() => nameof(쓦);
        internal static string 쓧() => nameof(쓧);
        internal static string 쓬() => nameof(쓬);
        internal static string 쓮() => nameof(쓮);
        internal static string 쓸() => nameof(쓸);
    }
}
