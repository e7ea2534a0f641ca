// Stand-in for the trading platform's API: the context menu that a window shows (the last one shown), and the user's
// right click on the window's header, which asks its plug-in for the menu (begun by its services' items: the link menu).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeContextMenu ContextMenu { get; private set; }

        public void ShowContextMenu(NativeContextMenu contextMenu) => this.ContextMenu = contextMenu;

        public void RightClickHeader()
        {
            var items = new System.Collections.Generic.List<NativeMenuItem>();
            this.Plugin?.BuildHeaderContextMenu(items);
            this.Plugin?.ShowContextMenu(new NativeContextMenu(items.ToArray()));
        }
    }
}
