// Stand-in for the trading platform's API: where a native control sits vertically in its window's cell.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeVerticalAlignment
    {
        Stretch,
        Top,
        Center,
        Bottom,
    }
}
