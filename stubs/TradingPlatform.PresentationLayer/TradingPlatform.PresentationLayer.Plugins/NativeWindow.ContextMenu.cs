// Stand-in for the trading platform's API: the context menu that a window shows (the last one shown), and the user's
// right click on the window's header, which asks its plug-in for the menu (begun by its services' items: the link menu).
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public NativeContextMenu ContextMenu { get; private set; }

        /// <summary>Shows the menu; a submenu that a function gives is built as the menu shows.</summary>
        public void ShowContextMenu(NativeContextMenu contextMenu)
        {
            foreach (var item in contextMenu.Items.Where(i => i.Visible && i.ItemsInitizalizationFunc != null))
                item.Items = item.ItemsInitizalizationFunc();
            this.ContextMenu = contextMenu;
        }

        public void RightClickHeader()
        {
            var items = new System.Collections.Generic.List<NativeMenuItem>();
            this.Plugin?.BuildHeaderContextMenu(items);
            this.Plugin?.ShowContextMenu(new NativeContextMenu(items.ToArray()));
        }
    }
}
