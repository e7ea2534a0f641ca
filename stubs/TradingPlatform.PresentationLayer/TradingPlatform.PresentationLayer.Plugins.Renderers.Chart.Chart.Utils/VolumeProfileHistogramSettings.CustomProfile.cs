// Stand-in for the trading platform's API: the names of the histogram's settings that the custom profile drawing
// (042's CustomProfileDataCacheTool) regroups and that 042's settings file doesn't declare.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public partial class VolumeProfileHistogramSettings
    {
        public const string PlotHeaderType = nameof(PlotHeaderType);
        public const string MaxNumbersToShow = nameof(MaxNumbersToShow);
        public const string MaximumVolumeModeRows = nameof(MaximumVolumeModeRows);
        public const string SideLineLength = nameof(SideLineLength);
        public const string AveragePriceLine = nameof(AveragePriceLine);
        public const string SymbolVolumeType = nameof(SymbolVolumeType);
        public const string DeltaColor = nameof(DeltaColor);
        public const string DeltaUpColor = nameof(DeltaUpColor);
        public const string DeltaDownColor = nameof(DeltaDownColor);
        public const string MaxDeltaRows = nameof(MaxDeltaRows);
        public const string DrawingSide = nameof(DrawingSide);
    }
}
