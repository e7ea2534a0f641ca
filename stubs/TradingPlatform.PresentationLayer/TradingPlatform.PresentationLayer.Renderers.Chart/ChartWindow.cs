// Stand-in for the trading platform's API: a window (pane) of the chart: how many bars it shows and the converters from
// its pixels to prices and from times to bar indexes of the chart's main series.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public ChartWindow(Chart chart)
        {
            this.PointsConverter = new ChartPointsConverter(this);
            this.CoordinatesConverter = new ChartCoordinatesConverter(chart);
            this.Chart = chart;
        }

        public bool IsMainWindow => true;

        /// <summary>The number of bars the window shows.</summary>
        public double im { get; set; } = 100;

        /// <summary>The window's height in pixels and the prices at its top and bottom.</summary>
        public int Height { get; set; } = 400;

        public double MaxPrice { get; set; }

        public double MinPrice { get; set; }

        public ChartPointsConverter PointsConverter { get; }

        public ChartCoordinatesConverter CoordinatesConverter { get; }
    }
}
