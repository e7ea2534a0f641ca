/*
 * The three coloring modes are Default 0, ByDelta 1 and ByFilteredVolume 2, each with readable
 * Description text.
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public enum PowerTradesColoringMode
    {
        [Description("Default")]
        Default,

        [Description("By delta")]
        ByDelta,

        [Description("By filtered volume")]
        ByFilteredVolume
    }
}
