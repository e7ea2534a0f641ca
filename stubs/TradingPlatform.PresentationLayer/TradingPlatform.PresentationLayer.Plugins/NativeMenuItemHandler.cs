// Stand-in for the trading platform's API: what a context-menu item runs when it is clicked.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public delegate void NativeMenuItemHandler(NativeMenuItem item);
}
