// Stand-in for the trading platform's API: the logarithmic price scale's converter.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartSeriesLogDataConverter : ChartSeriesDataConverter
    {
        public override double Calculate(double value) => Math.Log10(value);

        public override double Revert(double value) => Math.Pow(10, value);
    }
}
