// Stand-in for the trading platform's API: an item's own row, and deleting the item from its table.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        /// <summary>The table that shows the item (set when the table adds it).</summary>
        internal Table Table { get; set; }

        /// <summary>The row that shows the item, or null before a table adds it.</summary>
        public TableRow QuickTableRow
        {
            get
            {
                lock (this.Listeners)
                    return this.Listeners.OfType<TableRow>().FirstOrDefault();
            }
        }

        /// <summary>Removes the item's row from its table.</summary>
        public void Delete() => this.Table?.RemoveItem(this);
    }
}
