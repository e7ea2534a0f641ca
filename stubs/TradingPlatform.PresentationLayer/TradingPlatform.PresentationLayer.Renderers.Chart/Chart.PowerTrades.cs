// Stand-in for the trading platform's API: the chart's power trades renderer (042's) and its settings, made when first
// asked for; both follow the theme from then on, and shown power trades are loaded again for the chart's symbol whenever
// the chart loads its bars again.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartPowerTradesRenderer powerTradesRenderer;
        private PowerTradesPresetSettingsManager powerTradesSettings;

        private ChartPowerTradesRenderer CreatePowerTradesRenderer()
        {
            var renderer = new ChartPowerTradesRenderer(this, (PowerTradesPresetSettingsManager)this.PowerTradesSettingsManager);
            renderer.ThemeChanged(false);
            Application.Instance.Themes.ThemeChanged += () => renderer.ThemeChanged(false);
            this.OnReplaceCacheItemSeries += _ =>
            {
                if (!renderer.Visible)
                    return;
                renderer.CurrentSymbol = this.Model.Symbol;
                renderer.Recalculate();
            };
            return renderer;
        }

        internal void RaisePowerTradesVisibilityChanged(bool visible) => this.OnPowerTradesVisibilityChanged?.Invoke(visible, true);
    }
}
