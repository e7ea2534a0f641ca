namespace VolumeAnalysisPlugin
{
    /// <summary>
    /// The element ids, id prefixes and check box label that the volume analysis screen's editors (VWAP, VIP analysis)
    /// name, defined nowhere in the repo: each gives its own name.
    /// </summary>
    internal static class JSGenerator
    {
        internal static string CheckBoxLabel() => nameof(CheckBoxLabel);
        internal static string CreateLinkToolSettingsPeriodPrefix() => nameof(CreateLinkToolSettingsPeriodPrefix);
        internal static string VIPRangePrefixId() => nameof(VIPRangePrefixId);
        internal static string VWAPPrefixId() => nameof(VWAPPrefixId);
        internal static string ChildElementClass() => nameof(ChildElementClass);
        internal static string LabelNameSuffix() => nameof(LabelNameSuffix);
        internal static string RendererCheckBoxSuffix() => nameof(RendererCheckBoxSuffix);
        internal static string SettingVWAPPeriodDropDown() => nameof(SettingVWAPPeriodDropDown);
        internal static string SettingVWAPStdDevDropDown() => nameof(SettingVWAPStdDevDropDown);
    }
}
