// Stand-in for the trading platform's API: one item of a toolbar renderer (its size, place, text, state and clicks).
using System;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Padding { get; set; }
        public int TextCorrectionY { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Text { get; set; }
        public ToolBarRendererBaseItemHorizontalAligment HorizontalAligment { get; set; }

        /// <summary>Where the toolbar placed the item when it last drew it.</summary>
        public Rectangle ClientRectangle;

        /// <summary>The toolbar that the item is on.</summary>
        public ToolBarRenderer parentToolbar;

        /// <summary>Places the item at x, y: as wide as its text (or its Width), as high as its Height (or the toolbar).</summary>
        public virtual void CalcClientRectangle(int x, int y, Graphics gr)
        {
            int width = this.Width > 0 ? this.Width : (int)gr.MeasureString(this.Text ?? string.Empty, Resources.Fonts.Regular9F).Width + 2 * this.Padding;
            int height = this.Height > 0 ? this.Height : (this.parentToolbar?.Bounds.Height ?? 0) - y - (int)(this.parentToolbar?.Padding.Bottom ?? 0);
            this.ClientRectangle = new Rectangle(x, y, width, height);
        }

        public event Action<ToolBarRendererBaseItem> OnMouseClick;

        /// <summary>The user's click on the item (nothing happens while it is hidden or disabled).</summary>
        public virtual void Click()
        {
            if (this.Visible && this.Enabled)
                this.OnMouseClick?.Invoke(this);
        }

        public override string ToString() => $"{this.GetType().Name} {this.Text}{(this.Visible ? string.Empty : " hidden")}{(this.Enabled ? string.Empty : " disabled")}";

        internal virtual void Draw(Graphics graphics, Rectangle bounds, Font font, Color textColor)
        {
            using var brush = new SolidBrush(textColor);
            graphics.DrawString(this.Text ?? string.Empty, font, brush, bounds.X + this.Padding, bounds.Y + 3 + this.TextCorrectionY);
        }
    }
}
