// Stand-in for the trading platform's API: the price scale's settings (the chart's) and the step between its price labels: as many
// labels as fit, a label's height apart, in the scale's height (its top row shows the window's highest price, its bottom
// row the lowest), each step a round number (1, 2, 2.5 or 5 times a power of ten) of at least one tick; on a scale of
// prices a whole number of ticks.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRenderer
    {
        private static readonly double[] RoundSteps = { 1, 2, 2.5, 5, 10 };

        /// <summary>The chart's price scale settings.</summary>
        public ChartPriceScaleRendererSettings PriceScaleSettings => this.Chart.priceScaleRendererSettings;

        /// <summary>The scale's row of the window's highest price.</summary>
        public int MaxC => this.Rectangle.Top;

        /// <summary>The scale's row of the window's lowest price.</summary>
        public int MinC => this.Rectangle.Bottom;

        public double CalcScaleStep(double maxValue, double minValue, int maxC, int minC, int labelHeight, decimal? tickSize)
        {
            double tick = (double)(tickSize ?? 0);
            int labels = Math.Max(1, Math.Abs(minC - maxC) / Math.Max(1, labelHeight));
            double raw = (maxValue - minValue) / labels;
            if (!(raw > 0))
                return tick > 0 ? tick : 1;
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double step = power * 10;
            foreach (var round in RoundSteps)
                if (round * power >= raw)
                {
                    step = round * power;
                    break;
                }
            return Math.Max(step, tick);
        }

        public double CorrectStep(double yStep, Symbol symbol, double tickSizeValue, ChartCashItemSeriesDataType cashItemDataType)
        {
            if (cashItemDataType != ChartCashItemSeriesDataType.Absolute || !(tickSizeValue > 0))
                return yStep;
            return Math.Max(1, Math.Round(yStep / tickSizeValue)) * tickSizeValue;
        }
    }
}
