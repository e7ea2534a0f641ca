// Stand-in for the trading platform's API: something the chart drops once it is no longer alive (disposed).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface ILifeless
    {
        bool IsAlive { get; }
    }
}
