// Stand-in for the trading platform's API: removes the rows whose items of a kind match a condition.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public void RemoveTableItems<T>(Predicate<T> match) where T : TableItem
        {
            lock (this.rows)
                this.rows.RemoveAll(r => r.item is T item && match(item));
            this.Redraw();
        }
    }
}
