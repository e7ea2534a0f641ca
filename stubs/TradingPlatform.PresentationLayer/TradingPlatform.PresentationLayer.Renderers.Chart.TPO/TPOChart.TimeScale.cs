// Stand-in for the trading platform's API: the TPO chart's time scale is 042's TPO time scale (a label per shown profile).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChart
    {
        protected override ChartTimeScaleRenderer CreateTimeScaleRenderer() => new TPOChartTimeScaleRenderer(this, this.timeScaleRendererSettings);
    }
}
