// Stand-in for the trading platform's API: the chart is being disposed (its commands no longer undone or redone).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public bool GoingToDispose { get; private set; }
    }
}
