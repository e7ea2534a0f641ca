// Stand-in for the trading platform's API: how a context menu is shown (as a drop-down menu).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ContextMenuType
    {
        Menu,
    }
}
