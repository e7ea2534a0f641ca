/*
 * Holds compile-time string constants for the side profile editor, each set by nameof to its own
 * identifier, so ValueAreaPercent holds "ValueAreaPercent". There is no state and no order of
 * access.
 */
namespace VolumeAnalysisPlugin.PluginTypes
{
    /// <summary>
    /// The side profile editor's template name, texts and localization keys, defined nowhere in the repo: each gives its
    /// own name.
    /// </summary>
    internal static class Languages
    {
        /// <summary>
        /// PointOfControlValueAreaWith ends with the text of ValueAreaWith, so only an exact
        /// comparison tells these two keys apart.
        /// </summary>
        internal const string PointOfControlValueAreaWith = nameof(PointOfControlValueAreaWith);
        internal const string ResultField_BestAskString = nameof(ResultField_BestAskString);
        internal const string ResultField_Value = nameof(ResultField_Value);
        internal const string ShowHistogram = nameof(ShowHistogram);
        internal const string VA_OrderFlowDeltaAnalysis = nameof(VA_OrderFlowDeltaAnalysis);
        internal const string VA_VolHistogram = nameof(VA_VolHistogram);
        internal const string VA_VolumeColor = nameof(VA_VolumeColor);
        internal const string ValueAreaDistribution = nameof(ValueAreaDistribution);
        internal const string ValueAreaPercent = nameof(ValueAreaPercent);
        internal const string ValueAreaView = nameof(ValueAreaView);
        internal const string ValueAreaWith = nameof(ValueAreaWith);
        /// <summary>
        /// Both values are plain identifiers, so appending "Tooltip" to VolumeDataSource produces
        /// the same text that VolumeDataSourceTooltip holds.
        /// </summary>
        internal const string VolumeDataSource = nameof(VolumeDataSource);
        internal const string VolumeDataSourceTooltip = nameof(VolumeDataSourceTooltip);
    }
}
