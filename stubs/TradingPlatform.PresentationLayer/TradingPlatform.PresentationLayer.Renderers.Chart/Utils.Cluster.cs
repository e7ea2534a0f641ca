// Stand-in for the trading platform's API: a text format centred both ways, and a price rounded to a step.
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static StringFormat StringFormatCenterCenter { get; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        public static double RoundToIncrement(double value, double increment) => increment > 0 ? Math.Round(value / increment) * increment : value;
    }
}
