// Stand-in for the trading platform's API: removing the row of the item with this id.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public void RemoveItem(string itemId)
        {
            TableItem item;
            lock (this.rows)
                item = this.rows.FirstOrDefault(r => r.item?.ItemId == itemId)?.item;
            if (item != null)
                this.RemoveItem(item);
        }
    }
}
