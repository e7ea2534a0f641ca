// The strategies picker's names (its plug-in name, title key and folder), named by its GetInfo but missing from the
// folder; each gives its own name, as the string table's getters do.
namespace ScriptsLookupPlugin
{
    internal static class Constants
    {
        internal const string PluginName = nameof(PluginName);
        internal const string CommonScriptsLookupHtmlTitleKey = nameof(CommonScriptsLookupHtmlTitleKey);
        internal const string PluginFolderName = nameof(PluginFolderName);
    }
}
