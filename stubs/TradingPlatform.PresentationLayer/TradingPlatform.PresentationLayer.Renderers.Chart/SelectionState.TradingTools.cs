// Stand-in for the trading platform's API: whether a tool view is selected.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum SelectionState
    {
        None,
        Selected
    }
}
