// Stand-in for the trading platform's API: the values of a trading operation started from a chart or ladder (the
// callers hand it on and read nothing of it).
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public partial class ChartTradingOperationValues
    {
    }
}
