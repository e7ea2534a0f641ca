// Stand-in for the trading platform's API: the view of a VIP analysis line drawn on the chart, over its data.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VIPAnalysisLineToolView
    {
        public VIPAnalysisLineToolView(VIPAnalysisDataCacheTool dataCacheTool) => this.dataCacheTool = dataCacheTool;

        public readonly VIPAnalysisDataCacheTool dataCacheTool;
    }
}
