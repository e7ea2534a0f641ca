// Stand-in for the trading platform's API: a chart window's client area in pixels, its chart, the first bar it shows and
// the width of one bar in it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public int Width { get; set; } = 800;

        public Chart Chart { get; }

        /// <summary>The index (from the oldest) of the bar slot at the window's left edge: the chart shows im slots up to
        /// the bar i1 at its right edge (below 0 when it has fewer bars).</summary>
        public int FirstBarIndex => this.Chart == null ? 0 : (int)this.Chart.i1 - (int)this.im + 1;

        public Rectangle ClientRectangle => new Rectangle(0, 0, this.Width, this.Height);

        /// <summary>Pixels per bar.</summary>
        public double XScale => this.im <= 0 ? 0 : this.Width / this.im;
    }
}
