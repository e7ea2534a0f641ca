// Stand-in for the trading platform's API: a price rounded to a step.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static double RoundToIncrement(double value, double increment) => increment > 0 ? Math.Round(value / increment) * increment : value;
    }
}
