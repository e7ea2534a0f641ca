// Stand-in for the trading platform's API: the bar of a histogram cell: its scale (from MinValue to MaxValue), the side
// it grows from and its colour.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public class TableHistogramItemInfo
    {
        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public TableHistogramItemOrientation Orientation { get; set; }

        public Color HistogramColor { get; set; }
    }
}
