// Stand-in for the trading platform's API: a toolbar renderer that derived renderers lay out and draw themselves
// (their background, the items' direction); the mouse over its control: the item under the cursor (hovered), pressed
// and clicked, the wheel, and a context menu asked for by the renderer.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer
    {
        public ToolBarRendererPlacingType PlacingType { get; set; }

        /// <summary>The item under the cursor, or null.</summary>
        public ToolBarRendererBaseItem HoverItem { get; private set; }

        protected List<ToolBarRendererBaseItem> items => this.Items;

        private void HookMouse(IRenderingNativeControl native)
        {
            if (native == null)
                return;
            native.MouseDownNative += e => this.ProcessMouseDown(e);
            native.MouseMoveNative += e => this.ProcessMouseMove(e);
            native.MouseUpNative += e => this.ProcessMouseUp(e);
            native.MouseWheelNative += e => this.ProcessMouseWheel(e);
            native.MouseLeaveNative += e => this.ProcessMouseLeave(e);
        }

        /// <summary>Fills the area with the theme's background colour.</summary>
        protected void DrawBackGround(Graphics graphics, Rectangle area)
        {
            using var brush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
            graphics.FillRectangle(brush, area);
        }

        /// <summary>Hands a context menu that the renderer made to whoever shows it (the plug-in).</summary>
        protected void CallContextMenuReady(NativeContextMenu menu) => this.ContextMenuReady?.Invoke(menu);

        protected virtual void ProcessMouseMove(NativeMouseEventArgs e)
        {
            var item = this.Items.LastOrDefault(i => i.Visible && i.ClientRectangle.Contains(e.Location));
            if (item == this.HoverItem)
                return;
            if (this.HoverItem != null)
                this.HoverItem.State = ToolBarRendererBaseItemState.None;
            this.HoverItem = item;
            if (item != null)
                item.State = ToolBarRendererBaseItemState.Hover;
            this.BGisDirty();
        }

        protected virtual void ProcessMouseDown(NativeMouseEventArgs e) => this.HoverItem?.ProcessMouseDown(e);

        protected virtual void ProcessMouseUp(NativeMouseEventArgs e)
        {
            if (this.HoverItem != null && this.HoverItem.ClientRectangle.Contains(e.Location))
                this.HoverItem.ProcessMouseClick(e);
            this.BGisDirty();
        }

        protected virtual void ProcessMouseWheel(NativeMouseEventArgs e)
        {
        }

        protected virtual void ProcessMouseLeave(NativeMouseEventArgs e)
        {
            if (this.HoverItem != null)
                this.HoverItem.State = ToolBarRendererBaseItemState.None;
            this.HoverItem = null;
            this.BGisDirty();
        }
    }
}
