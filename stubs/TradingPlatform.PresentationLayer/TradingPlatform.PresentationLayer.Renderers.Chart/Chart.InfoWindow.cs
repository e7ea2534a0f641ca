// Stand-in for the trading platform's API: the chart's info window (a chart of another kind makes its own kind of it), and
// the day that a daily (or longer) bar stands for: the date of its time (UTC).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        protected virtual ChartInfoWindowRenderer CreateInfoWindowRenderer() => new ChartInfoWindowRenderer(this, this.MainWindow);

        public DateTime GetCorrectDateForDailyBar(DateTime time) => DateTime.SpecifyKind(time.Date, DateTimeKind.Utc);
    }
}
