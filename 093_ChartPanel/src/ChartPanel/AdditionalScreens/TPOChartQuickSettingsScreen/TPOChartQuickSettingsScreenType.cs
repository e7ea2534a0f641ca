/*
 * Enumerates three quick settings screen kinds: aggregation, style and volume analysis.
 */
namespace ChartPanel.AdditionalScreens.TPOChartQuickSettingsScreen
{
    public enum TPOChartQuickSettingsScreenType
    {
        Aggregation,
        Style,
        VolumeAnalysis
    }
}
