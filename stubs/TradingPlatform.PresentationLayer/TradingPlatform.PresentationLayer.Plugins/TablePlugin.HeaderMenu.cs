// Stand-in for the trading platform's API: the menu of a table panel's header (its toolbar), shown in its window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        protected void ShowHeaderContextMenu(NativeContextMenu contextMenu) => this.Window?.ShowContextMenu(contextMenu);
    }
}
