// Stand-in for the trading platform's API: an item's id in its table (the selection keeps ids; an order's or a position's
// row, or one of an object with an IUniqueID, goes by the object's unique id) and its check mark.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.LocalOrders;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        public virtual string ItemId => this.DataObject switch
        {
            Order order => order.UniqueId,
            LocalOrder order => order.UniqueId,
            Position position => position.UniqueId,
            IUniqueID unique => unique.UniqueId,
            _ => this.GetHashCode().ToString(),
        };

        public CheckState CheckedState { get; set; }
    }
}
