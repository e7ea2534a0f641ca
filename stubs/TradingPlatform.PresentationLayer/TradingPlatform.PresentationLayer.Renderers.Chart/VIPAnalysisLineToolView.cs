// Stand-in for the trading platform's API: the view of a VIP analysis line drawn on the chart, over its data.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VIPAnalysisLineToolView : ToolView
    {
        public VIPAnalysisLineToolView(VIPAnalysisDataCacheTool dataCacheTool)
            : base(dataCacheTool)
        {
        }
    }
}
