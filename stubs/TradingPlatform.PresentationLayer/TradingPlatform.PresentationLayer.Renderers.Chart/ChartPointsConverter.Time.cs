// Stand-in for the trading platform's API: a time (in ticks) as the index of the chart's bar that holds it and as that
// bar's pixel column in the window.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPointsConverter
    {
        public double GetBarIndex(long ticks) => this.window.CoordinatesConverter.GetBarIndex(new DateTime(ticks, DateTimeKind.Utc));

        public double GetScreenX(long ticks, PointConverterSettings settings) => this.GetScreenX(this.GetBarIndex(ticks));
    }
}
