// Stand-in for the trading platform's API: where a profile's POC or value-area ray stands against the later profiles.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    public enum POCIntersectionState
    {
        None,
        Started,
        Closed,
        OutOfView,
    }
}
