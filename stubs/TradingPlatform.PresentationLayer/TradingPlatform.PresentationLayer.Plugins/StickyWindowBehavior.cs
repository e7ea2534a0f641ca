// Stand-in for the trading platform's API: what a window sticks to when it is moved near others.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum StickyWindowBehavior
    {
        None,
        Edges,
        Windows,
        Both,
        GroupAttached,
        FullSticky,
    }
}
