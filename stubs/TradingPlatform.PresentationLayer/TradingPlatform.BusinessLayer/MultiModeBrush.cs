// Stand-in for the trading platform's API: a brush of a colour (and the drawing mode given with it), made once per
// colour.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class MultiModeBrush
    {
        private SolidBrush brush;

        public MultiModeBrush(Color color, int mode = 0)
        {
            this.Color = color;
            this.Mode = mode;
        }

        public int Mode { get; set; }

        public Color Color { get; set; }

        public SolidBrush Brush => this.brush?.Color == this.Color ? this.brush : this.brush = new SolidBrush(this.Color);
    }
}
