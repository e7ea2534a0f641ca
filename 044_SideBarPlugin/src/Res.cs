/*
 * Holds compile-time string constants whose values come from nameof. Each value is fixed when the
 * code compiles, so callers can use these wherever C# requires a constant, such as switch cases or
 * attribute arguments.
 */
namespace SideBarPlugin
{
    // The plug-in's names, parameter keys, setting names, styles and localization keys, which the folder lacks: each is its
    // own name.
    internal static class Res
    {
        /// <summary>
        /// Renaming an identifier here also changes its string, so every comparison against the old
        /// text stops matching.
        /// </summary>
        internal const string AllPluginsParam = nameof(AllPluginsParam);
        internal const string Block = nameof(Block);
        internal const string ConnectionChanged = nameof(ConnectionChanged);
        internal const string DefaultMode = nameof(DefaultMode);
        internal const string EventSideBarPluginVisibleChanged = nameof(EventSideBarPluginVisibleChanged);
        internal const string HiddenCreationButton = nameof(HiddenCreationButton);
        internal const string InfoPluginHeaderTitle = nameof(InfoPluginHeaderTitle);
        internal const string InfoPluginHintTitle = nameof(InfoPluginHintTitle);
        internal const string InfoPluginName = nameof(InfoPluginName);
        internal const string NewVersionAvailable = nameof(NewVersionAvailable);
        internal const string NewVersionAvailableParam = nameof(NewVersionAvailableParam);
        /// <summary>
        /// Holds the text "None" rather than null or an empty string, so a caller testing for an
        /// empty value does not see it as empty.
        /// </summary>
        internal const string None = nameof(None);
        internal const string PluginGroupsVisibility = nameof(PluginGroupsVisibility);
        internal const string PluginWindowFactoryActionParam = nameof(PluginWindowFactoryActionParam);
        internal const string PluginsVisibility = nameof(PluginsVisibility);
        internal const string PluginsVisibilityParam = nameof(PluginsVisibilityParam);
        internal const string ShowAllPluginsTooltip = nameof(ShowAllPluginsTooltip);
        internal const string ShowHiddenPlugins = nameof(ShowHiddenPlugins);
        internal const string SupportSymbols = nameof(SupportSymbols);
        internal const string Synthetics = nameof(Synthetics);
    }
}
