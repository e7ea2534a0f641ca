// Stand-in for the trading platform's API: what the chart's commands (042's composite commands) use of it: its
// trading tools under the name of another version of the platform, the clusters' maximised view, and its request of
// the volume-analysis settings.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private bool clusterMaxView;

        public ChartTradingToolsRenderer EvnorixChartTradingToolsRenderer => this.TerceraChartTradingToolsRenderer;

        public bool IsClusterMaxView() => this.clusterMaxView;

        public void ClusterMaxViewSwitch()
        {
            this.clusterMaxView = !this.clusterMaxView;
            this.RedrawBuffer();
        }

        public void CallVASettingsRequested(string group) => this.VASettingsRequested?.Invoke(group);
    }
}
