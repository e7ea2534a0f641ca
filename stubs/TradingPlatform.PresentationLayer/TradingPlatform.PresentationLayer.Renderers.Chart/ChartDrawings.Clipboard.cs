// Stand-in for the trading platform's API: the chart's drawings locked against editing, and the drawings copied from one
// chart to be pasted on another (copies of them, moved to the other chart's symbol).
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDrawings
    {
        private static List<DataCacheTool> copied = new List<DataCacheTool>();

        public bool Locked { get; set; }

        public static void Copy(IEnumerable<DataCacheTool> drawings) => copied = drawings.ToList();

        public void Paste(Symbol symbol)
        {
            foreach (var drawing in copied)
            {
                this.Add(new DataCacheTool
                {
                    Type = drawing.Type,
                    Color = drawing.Color,
                    Symbol = symbol,
                    Points = drawing.Points.Select(p => (double[])p.Clone()).ToArray(),
                });
            }
        }
    }
}
