// Stand-in for the trading platform's API: a line's colour, width and style, and whether it is drawn (its check box).
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class LineOptions
    {
        public Color Color { get; set; }

        public int Width { get; set; } = 1;

        public LineStyle LineStyle { get; set; }

        public bool WithCheckBox { get; set; }

        public bool Enabled { get; set; } = true;
    }
}
