// Stand-in for the trading platform's API: one tab of a tab strip: its text, whether it is the selected one, and its
// close button (when allowed).
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererGroupPanelItem : ToolBarRendererButtonItem
    {
        public bool IsSimulated { get; set; }
        public bool AllowClose { get; set; }
        public bool AllowBurger { get; set; }
        public bool Selected { get; set; }

        public event Action OnCloseMouseClick;

        /// <summary>The user's click on the tab's close button (nothing happens when closing is not allowed).</summary>
        public void Close()
        {
            if (this.Visible && this.Enabled && this.AllowClose)
                this.OnCloseMouseClick?.Invoke();
        }

        public override string ToString() => base.ToString() + (this.Selected ? " selected" : string.Empty);

        internal override void Draw(Graphics graphics, Rectangle bounds, Font font, Color textColor)
        {
            if (this.Selected)
            {
                using var selected = new SolidBrush(Color.FromArgb(60, textColor));
                graphics.FillRectangle(selected, bounds);
            }
            base.Draw(graphics, bounds, font, textColor);
        }
    }
}
