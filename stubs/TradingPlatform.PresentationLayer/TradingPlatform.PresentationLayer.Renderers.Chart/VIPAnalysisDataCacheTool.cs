// Stand-in for the trading platform's API: the data of a VIP analysis line, with the state of the task loading its volumes.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VIPAnalysisDataCacheTool : DataCacheTool
    {
        public bool LoadingTaskWasInitiazed { get; set; }

        public bool LoadingTaskInProcess { get; set; }
    }
}
