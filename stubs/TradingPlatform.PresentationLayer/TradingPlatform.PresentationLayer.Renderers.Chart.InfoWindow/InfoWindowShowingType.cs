// Stand-in for the trading platform's API: the kinds of chart an info window lists its rows for (by last prices,
// intraday, by ticks).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.InfoWindow
{
    public enum InfoWindowShowingType
    {
        LastChart,
        IntradayAbsoluteChart,
        TicksAbsoluteChart,
    }
}
