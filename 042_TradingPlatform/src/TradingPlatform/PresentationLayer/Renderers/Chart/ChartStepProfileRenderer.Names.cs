using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The step profile's names that its file reads and doesn't declare: the names of its own settings and texts (each
    /// its own name), the visibility switch of its base (VolumeAnalysisBaseRenderer's), the histogram settings that it
    /// hides, and its labels' font family (the system's sans serif).
    /// </summary>
    public sealed partial class ChartStepProfileRenderer
    {
        private static readonly string FONT = FontFamily.GenericSansSerif.Name;

        private static string ID => g.pe.쓠쓆();

        private const string NAME = nameof(NAME);

        private const string StepProfilePeriodSetting = nameof(StepProfilePeriodSetting);

        private const string SortOrderAndGroup = nameof(SortOrderAndGroup);

        private const string VolumeAnalysisHistogramCoefficient = nameof(VolumeAnalysisHistogramCoefficient);

        private const string GraphicVolumeAnalysisMaxWidthPercent = nameof(GraphicVolumeAnalysisMaxWidthPercent);

        private string StepCoefficientId => nameof(StepCoefficientId);

        private string MaxWitdhPercentId => nameof(MaxWitdhPercentId);

        private string DrawVAUntilIntersectionId => VolumeProfileHistogramSettings.SettingNames.DRAW_VALUE_AREA_UNTIL_INTERSECTION;

        private string DrawMaxValueUntilIntersectionId => VolumeProfileHistogramSettings.SettingNames.DRAW_VALUE_AREA_MAX_VALUE_UNTIL_INTERSECTION;
    }
}
