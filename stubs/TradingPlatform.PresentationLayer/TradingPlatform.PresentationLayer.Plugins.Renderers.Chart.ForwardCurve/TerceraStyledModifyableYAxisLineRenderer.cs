// Stand-in for the trading platform's API: the line along which the user drags a point of a series of the forward-curve
// chart (the series that the point belongs to).
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve
{
    public partial class TerceraStyledModifyableYAxisLineRenderer
    {
        public TerceraStyledModifyableYAxisLineRenderer(ForwardCurveTerceraChartXYSeries series) => this.Series = series;

        public ForwardCurveTerceraChartXYSeries Series { get; }
    }
}
