// Stand-in for the trading platform's API: the mouse cursors that a rendering control shows.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeCursors
    {
        None,
        Default,
        Hand,
        VSplit,
        SizeNS,
    }
}
