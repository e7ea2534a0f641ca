// Stand-in for the trading platform's API: sets a chart window's bar width (in pixels), so that it shows as many bars
// as fit.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public void CheckAndSetXScale(double xScale) => this.im = Math.Max(1, this.Width / Math.Max(1, xScale));
    }
}
