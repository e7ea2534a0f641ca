// Stand-in for the trading platform's API: a chart that the host can show a crosshair on.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface ICrosshairable
    {
    }
}
