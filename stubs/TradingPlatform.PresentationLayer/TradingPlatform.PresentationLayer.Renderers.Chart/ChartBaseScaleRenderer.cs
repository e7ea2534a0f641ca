// Stand-in for the trading platform's API: the base of a chart's scales (042's time scale derives from it): the scale's
// settings, told when the theme changes.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseScaleRenderer : ChartBaseRenderer
    {
        protected ChartBaseScaleRenderer(ChartBaseScaleRendererSettings settings) => this.ScaleSettings = settings;

        public ChartBaseScaleRendererSettings ScaleSettings { get; }

        public override void ThemeChanged(bool applyToTable) => this.ScaleSettings.ThemeChanged(applyToTable);
    }
}
