// Stand-in for the trading platform's API: a price marker on the chart's price scale: its kind, price, colours, text
// and, when given, its own screen position.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DrawPricePointer : DrawPointer
    {
        public DrawPricePointer(DrawPricePointerTypeEnum type, double price, Brush backBrush, Brush fontBrush, string text,
            Pen borderPen = null, Font font = null, StringFormat format = null, int y = -1, int x = -1)
        {
            this.Type = type;
            this.Price = price;
            this.BackBrush = backBrush;
            this.FontBrush = fontBrush;
            this.Text = text;
            this.BorderPen = borderPen;
            this.Font = font;
            this.Format = format;
            this.Y = y;
            this.X = x;
        }

        public DrawPricePointerTypeEnum Type { get; }
        public double Price { get; }
        public Brush BackBrush { get; }
        public Brush FontBrush { get; }
        public string Text { get; }
        public Pen BorderPen { get; }
        public Font Font { get; }
        public StringFormat Format { get; }
        public int Y { get; }
        public int X { get; }
    }
}
