// Stand-in for the trading platform's API: the forward-curve chart's drawing area, which converts values to pixels.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve
{
    public partial class ForwardCurveChartWindow
    {
        internal ForwardCurveChartWindow(ForwardCurveChart chart) => this.PointsConverter = new ForwardCurvePointsConverter(chart);

        public ForwardCurvePointsConverter PointsConverter { get; }
    }
}
