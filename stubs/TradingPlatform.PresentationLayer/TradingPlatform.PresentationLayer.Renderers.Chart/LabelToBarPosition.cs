// Stand-in for the trading platform's API: whether a histogram's labels stand inside or outside its bars.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum LabelToBarPosition
    {
        Inside,
        Outside,
    }
}
