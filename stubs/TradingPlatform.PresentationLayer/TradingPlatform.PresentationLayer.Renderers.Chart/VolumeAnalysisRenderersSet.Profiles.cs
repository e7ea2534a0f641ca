// Stand-in for the trading platform's API: the chart's side profiles are 042's renderers; showing one loads its
// profiles, hiding it stops their loading.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public VolumeAnalysisRenderersSet(Chart chart)
        {
            this.LeftProfileRenderer = new ChartLeftProfileRenderer(chart);
            this.RightProfileRenderer = new ChartRightProfileRenderer(chart);
        }

        private static void Show(ChartSideProfileRenderer renderer, bool visible)
        {
            renderer.Visible = visible;
            if (visible)
                renderer.Reload(false);
            else
                renderer.CancelLoading();
        }
    }
}
