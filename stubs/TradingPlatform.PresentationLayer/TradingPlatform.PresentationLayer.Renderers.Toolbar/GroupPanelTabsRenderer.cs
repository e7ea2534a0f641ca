// Stand-in for the trading platform's API: the tab strip of a window that holds several panels as tabs. The user's
// part: pressing a tab, moving a tab to another place, dragging a tab out of the strip. A tab's menu asks its owner to close the tab
// or to show its settings (with what the tab stands for).
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class GroupPanelTabsRenderer : ToolBarRenderer
    {
        public GroupPanelTabsRenderer(IRenderingNativeControl native)
            : base(native)
        {
        }

        /// <summary>Whether the user may drag the tabs into another order (the stand-in's tabs keep theirs).</summary>
        public bool AllowMovingTabs { get; set; }

        /// <summary>The tabs' order changed (the user moved one).</summary>
        public event Action OnTabMoved;

        /// <summary>A tab was dragged out of the strip.</summary>
        public event Action<ToolBarRendererBaseItem> OnDragOutside;

        /// <summary>The user moves the tab at that index to another index.</summary>
        public void MoveTab(int from, int to)
        {
            var item = this.Items[from];
            this.Items.RemoveAt(from);
            this.Items.Insert(to, item);
            this.BGisDirty();
            this.OnTabMoved?.Invoke();
        }

        /// <summary>The user drags the tab out of the strip.</summary>
        public void DragOutside(ToolBarRendererBaseItem item) => this.OnDragOutside?.Invoke(item);
        public event Action<object> CloseRequested;
        public event Action<object> SettingsRequested;

        /// <summary>The user's "close" in a tab's menu.</summary>
        public void RequestClose(ToolBarRendererBaseItem item) => this.CloseRequested?.Invoke(item.Tag);

        /// <summary>The user's "settings" in a tab's menu.</summary>
        public void RequestSettings(ToolBarRendererBaseItem item) => this.SettingsRequested?.Invoke(item.Tag);

        public void RemoveItem(ToolBarRendererBaseItem item)
        {
            this.Items.Remove(item);
            this.BGisDirty();
        }
    }
}
