// Stand-in for the trading platform's API: a plug-in shows the context menu of one of its tables' headers.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected void ShowHeaderContextMenu(NativeContextMenu contextMenu) => this.Window?.ShowContextMenu(contextMenu);
    }
}
