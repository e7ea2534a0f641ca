// Stand-in for the trading platform's API: showing the chart's power trades (042's renderer) on its symbol loads them
// over the chart's history; hiding them stops the loading; the chart's panel is told either way.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public bool PowerTradesIsLoading => this.chart.PowerTradesRenderer.IsLoading;

        private void ShowPowerTrades(bool visible)
        {
            var renderer = this.chart.PowerTradesRenderer;
            renderer.CurrentSymbol = this.chart.Model.Symbol;
            renderer.Visible = visible;
            if (visible)
                renderer.Recalculate();
            else
                renderer.CancelLoadHistoryAreasTask();
            this.chart.RaisePowerTradesVisibilityChanged(visible);
        }
    }
}
