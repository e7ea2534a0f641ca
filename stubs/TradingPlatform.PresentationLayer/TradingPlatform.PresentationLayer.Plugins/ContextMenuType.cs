// Stand-in for the trading platform's API: how a context menu is drawn (a plain menu, or a list).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ContextMenuType
    {
        Default,
        List,
    }
}
