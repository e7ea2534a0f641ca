// Stand-in for the trading platform's API: the drawings (drawing tools' data) kept per symbol; each one added or removed
// is drawn (the chart's tools are rebuilt) and told to the listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDrawings
    {
        private readonly List<DataCacheTool> drawings = new List<DataCacheTool>();
        private readonly Action changed;

        public ChartDrawings(Action changed = null) => this.changed = changed;

        public event Action<DrawingEventArgs> Added;

        public event Action<DrawingEventArgs> Removed;

        public void Add(DataCacheTool drawing)
        {
            this.drawings.Add(drawing);
            this.changed?.Invoke();
            this.Added?.Invoke(new DrawingEventArgs(drawing));
        }

        public void Remove(DataCacheTool drawing)
        {
            if (!this.drawings.Remove(drawing))
                return;
            this.changed?.Invoke();
            this.Removed?.Invoke(new DrawingEventArgs(drawing));
        }

        /// <summary>Removes the drawings of the symbol (all of them when it is null).</summary>
        public void RemoveAll(Symbol symbol)
        {
            foreach (var drawing in this.GetAll(symbol))
                this.Remove(drawing);
        }

        public IEnumerable<DataCacheTool> GetAll(Symbol symbol) => this.drawings.Where(d => symbol == null || d.Symbol == symbol).ToList();
    }
}
