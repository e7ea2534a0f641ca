// Stand-in for the trading platform's API: the looks of a context menu (a plain menu, a list, or a tool bar's drop-down).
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
