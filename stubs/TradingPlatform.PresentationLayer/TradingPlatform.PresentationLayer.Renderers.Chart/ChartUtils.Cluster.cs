// Stand-in for the trading platform's API: a colour shaded by a value's place between a smallest and a largest value
// (the largest gives the colour itself, the smallest none of it).
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class ChartUtils
    {
        public static Color GetLighterColor(double min, double max, double value, Color color)
        {
            double share = max > min ? Math.Clamp((value - min) / (max - min), 0, 1) : 1;
            return Color.FromArgb((int)Math.Round(color.A * share), color);
        }
    }
}
