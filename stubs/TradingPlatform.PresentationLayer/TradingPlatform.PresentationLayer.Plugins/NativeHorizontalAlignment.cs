// Stand-in for the trading platform's API: where a native control sits horizontally in its window's cell.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeHorizontalAlignment
    {
        Unset,
        Stretch,
        Left,
        Center,
        Right,
    }
}
