namespace VolumeAnalysisPlugin.PluginTypes
{
    /// <summary>
    /// The side profile rows' element id suffixes, disabled style class and localization group, defined nowhere in the repo:
    /// each gives its own name.
    /// </summary>
    internal static class Static
    {
        internal static readonly string s_elementId_COLORPICKER1 = nameof(s_elementId_COLORPICKER1);
        internal static readonly string s_elementId_COLORPICKER2 = nameof(s_elementId_COLORPICKER2);
        internal static readonly string s_elementId_COLORPICKER3 = nameof(s_elementId_COLORPICKER3);
        internal static readonly string s_elementId_LABEL1 = nameof(s_elementId_LABEL1);
        internal static readonly string s_elementId_LABEL2 = nameof(s_elementId_LABEL2);
        internal static readonly string s_elementId_LABEL3 = nameof(s_elementId_LABEL3);
        internal static readonly string s_elementId_Tooltip = nameof(s_elementId_Tooltip);
        internal static readonly string s_item_DISABLED = nameof(s_item_DISABLED);
        internal static readonly string s_localizationGroup = nameof(s_localizationGroup);
    }
}
