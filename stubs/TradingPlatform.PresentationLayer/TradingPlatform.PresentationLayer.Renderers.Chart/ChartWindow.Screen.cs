// Stand-in for the trading platform's API: a chart window's client area in pixels, its chart, the first bar it shows and
// the width of one bar in it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public int Width { get; set; } = 800;

        public Chart Chart { get; }

        /// <summary>The index (from the oldest) of the bar at the window's left edge: the chart shows im bars up to i1.</summary>
        public int FirstBarIndex => this.Chart == null ? 0 : System.Math.Max(0, (int)this.Chart.i1 - (int)this.im + 1);

        public Rectangle ClientRectangle => new Rectangle(0, 0, this.Width, this.Height);

        /// <summary>Pixels per bar.</summary>
        public double XScale => this.im <= 0 ? 0 : this.Width / this.im;
    }
}
