// Stand-in for the trading platform's API: the TPO chart's info window shows its profiles' rows.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChart
    {
        protected override ChartInfoWindowRenderer CreateInfoWindowRenderer() => new TPOChartInfoWindowRenderer(this, this.MainWindow);
    }
}
