namespace VolumeAnalysisPlugin
{
    /// <summary>
    /// The VIP analysis editor's element id prefixes and check box label, defined nowhere in the repo: each gives its own
    /// name.
    /// </summary>
    internal static class JSGenerator
    {
        internal static string CheckBoxLabel() => nameof(CheckBoxLabel);
        internal static string CreateLinkToolSettingsPeriodPrefix() => nameof(CreateLinkToolSettingsPeriodPrefix);
        internal static string VIPRangePrefixId() => nameof(VIPRangePrefixId);
    }
}
