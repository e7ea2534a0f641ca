// Stand-in for the trading platform's API: the looks of a context menu.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ContextMenuType
    {
        Default,
        None,
        List,
        Menu,
        ToolBar,
    }
}
