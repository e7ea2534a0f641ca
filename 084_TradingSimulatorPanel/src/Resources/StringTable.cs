/*
 * Each name comes from a method returning its own identifier through nameof, e.g. TemplateName()
 * returns "TemplateName", so every call gives the same text.
 */
namespace TradingSimulatorPanel.Resources
{
    /// <summary>
    /// Names of the symbol row's template, element suffixes, the plug-ins of its menu and its localization keys.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// As method results rather than constants, these cannot serve where C# needs a constant,
        /// such as case labels, attribute arguments or default parameter values.
        /// </summary>
        internal static string AccountPluginName() => nameof(AccountPluginName);
        internal static string AccountPluginTitle() => nameof(AccountPluginTitle);
        internal static string ContextMenuParameterKey() => nameof(ContextMenuParameterKey);
        internal static string ContextMenuPluginName() => nameof(ContextMenuPluginName);
        /// <summary>
        /// FirstCaptionKey and SecondCaptionKey, with their Suffix partners, are four distinct
        /// values.
        /// </summary>
        internal static string FirstCaptionKey() => nameof(FirstCaptionKey);
        internal static string FirstCaptionSuffix() => nameof(FirstCaptionSuffix);
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        /// <summary>
        /// The eight menu plug-in names and the eight titles are numbered 1 to 8; only the digit
        /// tells them apart, and nothing here ties a name to a title.
        /// </summary>
        internal static string MenuPluginName1() => nameof(MenuPluginName1);
        internal static string MenuPluginName2() => nameof(MenuPluginName2);
        internal static string MenuPluginName3() => nameof(MenuPluginName3);
        internal static string MenuPluginName4() => nameof(MenuPluginName4);
        internal static string MenuPluginName5() => nameof(MenuPluginName5);
        internal static string MenuPluginName6() => nameof(MenuPluginName6);
        internal static string MenuPluginName7() => nameof(MenuPluginName7);
        internal static string MenuPluginName8() => nameof(MenuPluginName8);
        internal static string MenuPluginTitle1() => nameof(MenuPluginTitle1);
        internal static string MenuPluginTitle2() => nameof(MenuPluginTitle2);
        internal static string MenuPluginTitle3() => nameof(MenuPluginTitle3);
        internal static string MenuPluginTitle4() => nameof(MenuPluginTitle4);
        internal static string MenuPluginTitle5() => nameof(MenuPluginTitle5);
        internal static string MenuPluginTitle6() => nameof(MenuPluginTitle6);
        internal static string MenuPluginTitle7() => nameof(MenuPluginTitle7);
        internal static string MenuPluginTitle8() => nameof(MenuPluginTitle8);
        /// <summary>
        /// The Suffix methods return the bare name; nothing here joins a suffix to another id.
        /// </summary>
        internal static string OpenButtonSuffix() => nameof(OpenButtonSuffix);
        internal static string SecondCaptionKey() => nameof(SecondCaptionKey);
        internal static string SecondCaptionSuffix() => nameof(SecondCaptionSuffix);
        internal static string StartButtonSuffix() => nameof(StartButtonSuffix);
        internal static string SymbolLookupSuffix() => nameof(SymbolLookupSuffix);
        internal static string SymbolParameterKey() => nameof(SymbolParameterKey);
        internal static string TemplateName() => nameof(TemplateName);
    }
}
