// Stand-in for the trading platform's API: how a context menu is drawn (a plain menu, a list, or a tool bar's drop-down).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum ContextMenuType
    {
        Default,
        List,
        ToolBar,
    }
}
