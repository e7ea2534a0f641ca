// Stand-in for the trading platform's API: TODO
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartNewToolRenderer
    {
    }
}
