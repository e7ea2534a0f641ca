namespace ObjectManagerPlugin
{
    /// <summary>
    /// The object manager's names (plug-in name, title, template, folder) and its group texts, named by its files and
    /// defined nowhere: each gives its own name, so that the names stay distinct and stable.
    /// </summary>
    internal static class PluginNames
    {
        internal const string ObjectManagerPlugin = nameof(ObjectManagerPlugin);
    }

    internal static class PluginTitles
    {
        internal const string ObjectManagerPlugin = nameof(ObjectManagerPlugin) + nameof(PluginTitles);
    }

    internal static class PluginTemplateNames
    {
        internal const string ObjectManagerPlugin = nameof(ObjectManagerPlugin) + nameof(PluginTemplateNames);
    }

    internal static class PluginFolderNames
    {
        internal const string ObjectManagerPlugin = nameof(ObjectManagerPlugin) + nameof(PluginFolderNames);
    }

    internal static class Loc
    {
        internal const string _0001d = nameof(_0001d);
        internal const string _0001f = nameof(_0001f);
        internal const string _00020 = nameof(_00020);
        internal const string _00021 = nameof(_00021);
        internal const string _00022 = nameof(_00022);
    }
}
