// Stand-in for the trading platform's API: the direction of a splitter between a window's grid rows or columns.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeSplitterType
    {
        Horizontal,
        Vertical,
    }
}
