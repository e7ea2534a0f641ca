// Stand-in for the trading platform's API: whether the chart's history starts again at each session's beginning.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class ChartMvcModel
    {
        public bool IsResetOnSessionBoundaryEnabled { get; set; }
    }
}
