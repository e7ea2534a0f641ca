// Stand-in for the trading platform's API: where a chart's info window shows its values: not at all, at the side of the
// chart, or in a line at its top.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow
{
    public enum DisplayVariants
    {
        None,
        Side,
        Top,
    }
}
