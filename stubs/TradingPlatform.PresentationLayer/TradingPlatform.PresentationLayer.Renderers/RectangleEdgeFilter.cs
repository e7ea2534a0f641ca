// Stand-in for the trading platform's API: which corners of a rectangle are drawn rounded.
using System;

namespace TradingPlatform.PresentationLayer.Renderers
{
    [Flags]
    public enum RectangleEdgeFilter
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomRight = 4,
        BottomLeft = 8,
        All = TopLeft | TopRight | BottomRight | BottomLeft,
    }
}
