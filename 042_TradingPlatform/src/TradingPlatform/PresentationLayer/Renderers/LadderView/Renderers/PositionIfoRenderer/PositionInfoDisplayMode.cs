/*
 * DisplayAlways is 0 and the default. ProfitLossCurrency is 3 and has the Description "Profit/loss
 * in currency".
 */
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    public enum PositionInfoDisplayMode
    {
        [Description("Display always")]
        DisplayAlways,

        [Description("Display when position")]
        DisplayWhenPosition,

        [Description("Hide")]
        Hide,

        [Description("Profit/loss in currency")]
        ProfitLossCurrency,
    }
}
