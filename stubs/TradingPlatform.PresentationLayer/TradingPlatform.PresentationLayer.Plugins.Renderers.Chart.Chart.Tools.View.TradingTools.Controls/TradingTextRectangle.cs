// Stand-in for the trading platform's API: a text part of a trading object's plate on the chart (quantity, description,
// price label): laid out from its location to the width of its text, drawn in the plate's colours (the hover ones
// while hovered), bordered in its side's colour when highlighted; hidden, it takes no width.
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls
{
    public class TradingTextRectangle
    {
        protected const int Height = 18;
        private const int Padding = 4;
        private readonly bool isBuy;
        private readonly Pen highlightPen = new Pen(Color.Empty);
        private Size size = new Size(0, Height);

        public TradingTextRectangle(bool isBuy)
        {
            this.isBuy = isBuy;
            this.OnThemeChanged();
        }

        public string Text { get; set; } = string.Empty;

        public Font Font { get; set; } = Resources.Fonts.UbuntuRegular11;

        public StringAlignment TextAlignment { get; set; } = StringAlignment.Center;

        public int TextYCorrection { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsHovered { get; set; }

        public bool HightlightRequired { get; set; }

        public Point Location { get; set; }

        /// <summary>Where it was last laid out (no width while hidden).</summary>
        public Rectangle Rectangle => new Rectangle(this.Location, this.IsVisible ? this.size : new Size(0, Height));

        /// <summary>The least width (a glyph's, whose text may be empty).</summary>
        protected virtual int MinWidth => 0;

        public void Draw(Graphics gr, Brush back, Brush backHover, Pen border, Pen borderHover, Brush text, Brush textHover) =>
            this.Draw(gr, this.IsHovered ? backHover : back, this.IsHovered ? borderHover : border, this.IsHovered ? textHover : text);

        public void Draw(Graphics gr, Brush back, Pen border, Brush text)
        {
            if (!this.IsVisible)
                return;
            this.size = new Size(System.Math.Max(this.MinWidth, (int)gr.MeasureString(this.Text ?? string.Empty, this.Font).Width + 2 * Padding), Height);
            var rect = this.Rectangle;
            gr.FillRectangle(back, rect);
            gr.DrawRectangle(this.HightlightRequired ? this.highlightPen : border, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            var textRect = new RectangleF(rect.X + Padding, rect.Y + this.TextYCorrection, rect.Width - 2 * Padding, rect.Height);
            using (var format = new StringFormat { Alignment = this.TextAlignment, LineAlignment = StringAlignment.Center })
                gr.DrawString(this.Text ?? string.Empty, this.Font, text, textRect, format);
        }

        public bool CheckIsMouseIn(Point point) => this.IsVisible && this.Rectangle.Contains(point);

        /// <summary>A press inside it; true when it is.</summary>
        public virtual bool CheckMouseDown(ChartMouseNativeEventArgs e) => this.CheckIsMouseIn(e.Location);

        /// <summary>Takes its side's colour of the selected theme for its highlight border.</summary>
        public void OnThemeChanged()
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            this.highlightPen.Color = this.isBuy ? theme.BuyColor : theme.SellColor;
        }
    }
}
