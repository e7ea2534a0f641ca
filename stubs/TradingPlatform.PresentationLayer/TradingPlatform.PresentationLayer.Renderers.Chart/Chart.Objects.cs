// Stand-in for the trading platform's API: one indicator or overlay removed from the chart (its listeners told), and a
// settings request of the chart's objects handed to its panel.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public void RemoveIndicator(ChartIndicatorRenderer indicator)
        {
            if (this.IndicatorRenderers.Remove(indicator))
                this.CallIndicatorsOverlaysChanged();
        }

        public void RemoveOverlay(ChartOverlay overlay)
        {
            if (this.Overlays.Remove(overlay))
                this.CallIndicatorsOverlaysChanged();
        }

        public void CallSettingsRequested(string group) => this.SettingsRequested?.Invoke(group);
    }
}
