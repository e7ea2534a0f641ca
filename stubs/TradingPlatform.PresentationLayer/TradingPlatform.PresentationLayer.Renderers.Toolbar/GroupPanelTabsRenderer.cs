// Stand-in for the trading platform's API: the tab strip of a window that holds several panels as tabs. The user's
// part: pressing a tab, moving a tab to another place, dragging a tab out of the strip.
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
    }
}
