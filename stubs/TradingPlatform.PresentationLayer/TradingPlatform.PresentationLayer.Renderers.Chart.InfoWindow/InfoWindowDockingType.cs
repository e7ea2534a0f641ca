// Stand-in for the trading platform's API: where a chart's info window in a line is docked (above the chart's windows, or nowhere).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow
{
    public enum InfoWindowDockingType
    {
        None,
        Above,
    }
}
