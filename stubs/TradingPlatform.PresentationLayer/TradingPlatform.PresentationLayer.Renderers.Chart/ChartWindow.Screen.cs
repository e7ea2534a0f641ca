// Stand-in for the trading platform's API: a chart window's client area in pixels and the width of one bar in it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public int Width { get; set; } = 800;

        /// <summary>The index of the bar at the window's left edge.</summary>
        public int FirstBarIndex { get; set; }

        public Rectangle ClientRectangle => new Rectangle(0, 0, this.Width, this.Height);

        /// <summary>Pixels per bar.</summary>
        public double XScale => this.im <= 0 ? 0 : this.Width / this.im;
    }
}
