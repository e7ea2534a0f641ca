namespace VolumeAnalysisPlugin
{
    /// <summary>
    /// The element ids and classes of the volume analysis screen's rows that its plug-in types name and the folder lacks;
    /// each gives its own name.
    /// </summary>
    internal static partial class JSGenerator
    {
        internal static string VWAPPrefixId() => nameof(VWAPPrefixId);

        internal static string ChildElementClass() => nameof(ChildElementClass);

        internal static string LabelNameSuffix() => nameof(LabelNameSuffix);

        internal static string RendererCheckBoxSuffix() => nameof(RendererCheckBoxSuffix);

        internal static string SettingVWAPPeriodDropDown() => nameof(SettingVWAPPeriodDropDown);

        internal static string SettingVWAPStdDevDropDown() => nameof(SettingVWAPStdDevDropDown);
    }
}
