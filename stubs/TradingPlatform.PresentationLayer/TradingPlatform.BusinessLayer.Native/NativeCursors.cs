// Stand-in for the trading platform's API: the mouse cursors that a rendering control shows.
namespace TradingPlatform.BusinessLayer.Native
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
