// The Symphony orders panel's row: an orders row (the panel shows the same columns).
using TradingPlatform.BusinessLayer;

namespace OrdersPanel.Orders.ObroVan
{
    public class SymphonyOrdersPanelItem : OrderTableItem
    {
        public SymphonyOrdersPanelItem()
        {
        }

        public SymphonyOrdersPanelItem(IOrder order)
            : base(order)
        {
        }
    }
}
