// Stand-in for the trading platform's API: a colour setting with its brush, made again when the colour changes.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public partial class ColorResource
    {
        private SolidBrush brush;

        public Color Color { get; set; }

        public SolidBrush Brush => this.brush?.Color == this.Color ? this.brush : this.brush = new SolidBrush(this.Color);
    }
}
