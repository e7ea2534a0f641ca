// Stand-in for the trading platform's API: a toolbar's own context menu (its items, shown on the user's right click),
// taking items away, ordering them, and scrolling when they don't fit.
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public bool AllowScrolling { get; set; }

        /// <summary>Raised with the toolbar's menu when the user asks for it; the plug-in shows it.</summary>
        public event Action<NativeContextMenu> ContextMenuReady;

        /// <summary>The user's right click on the toolbar.</summary>
        public void RightClick() => this.ContextMenuReady?.Invoke(new NativeContextMenu(this.ContextMenuItems.ToArray()));

        public void RemoveItem(ToolBarRendererBaseItem item)
        {
            this.Items.Remove(item);
            this.BGisDirty();
        }

        public void SortItems(Comparison<ToolBarRendererBaseItem> comparison)
        {
            this.Items.Sort(comparison);
            this.BGisDirty();
        }
    }
}
