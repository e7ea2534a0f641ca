// Stand-in for the trading platform's API: a tool view's selection state.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolViewSelection
    {
        public SelectionState CurrentState { get; set; }
    }
}
