// Stand-in for the trading platform's API: the drawing being drawn was placed (the chart leaves drawing mode).
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartNewToolStrategy
    {
        public void Finish()
        {
            this.DrawingType = DrawingType.None;
            this.Settings = null;
        }
    }
}
