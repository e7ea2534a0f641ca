/*
 * Contract for one Power Trades coloring mode. It reports its PowerTradesColoringMode, returns a
 * pen and brush pair for each PowerTradesArea through GetStyle, and gives a sound file path per
 * area alongside ResetSoundToDefault.
 */
using Drawing = System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.ColoringModes
{
    public interface IPowerTradesColoringMode : ICustomizable, IThemeChanged
    {
        PowerTradesColoringMode Mode { get; }
        bool AllowPlayAlertSound { get; }

        (Drawing.Pen, Drawing.Brush) GetStyle(PowerTradesArea area);

        void ResetSoundToDefault();
        string GetSoundFilePath(PowerTradesArea area);
    }
}
