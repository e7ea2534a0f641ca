/*
 * Three row coloring methods. ByPriceLVL is 0 and its Description is "By price level".
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum MDRowColoringMethodEnum
    {
        [Description("By price level")]
        ByPriceLVL,

        [Description("Relative to volume")]
        RelativeToVolume,

        [Description("Step to max volume")]
        StepToMaxVolume,
    }
}
