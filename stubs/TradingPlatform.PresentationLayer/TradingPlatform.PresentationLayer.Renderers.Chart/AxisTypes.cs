// Stand-in for the trading platform's API: the axes of a chart (as flags: a chart resets the scales of those given).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    [Flags]
    public enum AxisTypes
    {
        None = 0,
        X = 1,
        Y = 2,
        Secondary = 4,
        YLeft = Y,
        YRight = 8,
        All = X | Y | Secondary | YRight,
    }
}
