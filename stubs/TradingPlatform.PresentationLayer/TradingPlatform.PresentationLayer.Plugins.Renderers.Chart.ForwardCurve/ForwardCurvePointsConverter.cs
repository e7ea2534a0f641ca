// Stand-in for the trading platform's API: values to pixels of the forward-curve chart's area, by its scales.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve
{
    public partial class ForwardCurvePointsConverter
    {
        private readonly ForwardCurveChart chart;

        internal ForwardCurvePointsConverter(ForwardCurveChart chart) => this.chart = chart;

        public double GetScreenX(double x) => this.chart.MaxX == this.chart.MinX ? 0 : (x - this.chart.MinX) / (this.chart.MaxX - this.chart.MinX) * this.chart.Bounds.Width;

        public double GetScreenY(double y) => this.chart.MaxY == this.chart.MinY ? this.chart.Bounds.Height / 2.0 : (this.chart.MaxY - y) / (this.chart.MaxY - this.chart.MinY) * this.chart.Bounds.Height;
    }
}
