// Stand-in for the trading platform's API: a colour setting's pen, made again when the colour changes.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public partial class ColorResource
    {
        private Pen pen;

        public Pen Pen => this.pen?.Color == this.Color ? this.pen : this.pen = new Pen(this.Color);
    }
}
