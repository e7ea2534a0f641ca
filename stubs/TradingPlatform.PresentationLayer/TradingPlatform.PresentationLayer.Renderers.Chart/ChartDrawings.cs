// Stand-in for the trading platform's API: the drawings (drawing tools' data) kept per symbol.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDrawings
    {
        private readonly List<DataCacheTool> drawings = new List<DataCacheTool>();

        public void Add(DataCacheTool drawing) => this.drawings.Add(drawing);

        /// <summary>Removes the drawings of the symbol (all of them when it is null).</summary>
        public void RemoveAll(Symbol symbol) => this.drawings.RemoveAll(d => symbol == null || d.Symbol == symbol);

        public IEnumerable<DataCacheTool> GetAll(Symbol symbol) => this.drawings.Where(d => symbol == null || d.Symbol == symbol).ToList();
    }
}
