using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A text label drawn on the chart beside a drawing (written from the custom profile's view, its caller): its text on
    /// a plate in the theme's colours, placed at a point (from it, or ending at it with ChartLabelAlignment.쑽쑿).
    /// </summary>
    internal class ChartLabel
    {
        protected Color backColor;
        protected Color textColor;

        public ChartLabel() => this.ApplyTheme();

        public string Text { get; set; }

        public ChartLabelAlignment Alignment { get; set; }

        /// <summary>Where it was last drawn.</summary>
        public Rectangle ClientRectangle { get; protected set; }

        /// <summary>Takes the colours of the selected theme.</summary>
        public virtual void ApplyTheme()
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            this.backColor = theme.SecondaryBackColor;
            this.textColor = theme.PrimaryTextColor;
        }

        /// <summary>Draws the label at the point (x, y).</summary>
        public void Draw(Graphics graphics, int x, int y)
        {
            var size = graphics.MeasureString(this.Text ?? string.Empty, Control.DefaultFont).ToSize();
            var rectangle = this.Place(size, x, y);
            if (this.Alignment == ChartLabelAlignment.쑽쑿)
                rectangle.X -= rectangle.Width;
            this.ClientRectangle = rectangle;
            this.Paint(graphics);
        }

        /// <summary>Its plate for a text of the size, from the point (x, y).</summary>
        protected virtual Rectangle Place(Size textSize, int x, int y) => new Rectangle(x, y, textSize.Width + 8, textSize.Height + 4);

        protected virtual void Paint(Graphics graphics) => this.DrawPlate(graphics, this.ClientRectangle, this.Text, this.backColor, this.textColor);

        /// <summary>A plate at the rectangle with the text on it, in the colours.</summary>
        protected void DrawPlate(Graphics graphics, Rectangle rectangle, string text, Color back, Color fore)
        {
            using var brush = new SolidBrush(back);
            using var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            DrawHelper.DrawRoundedRectangle(graphics, rectangle, 2, text ?? string.Empty, brush, fore, null, false, format, Control.DefaultFont, false, false, 0);
        }
    }
}
