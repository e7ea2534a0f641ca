// Stand-in for the trading platform's API: a drawing's data: its kind, name, colour, symbol, the chart window it is on,
// and its points (time ticks, price).
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public virtual DrawingType Type { get; set; }

        public string Name => this.Type.ToString();

        /// <summary>The name the user gave the drawing (none by default).</summary>
        public string CustomName { get; set; }

        public Color Color { get; set; }

        public Symbol Symbol { get; set; }

        /// <summary>The chart window the drawing is on (0 is the main window).</summary>
        public int WinNum { get; set; }

        /// <summary>Kept above all charts (in the global cache) rather than with one.</summary>
        public bool IsMovableOnTop { get; set; }

        public double[][] Points { get; set; } = new double[0][];

        public int PointLevel => this.Points.Length;

        /// <summary>The drawings of the chart that this drawing belongs to.</summary>
        public ChartDrawings GetRelatedCollection(Chart chart) => chart.Drawings;
    }
}
