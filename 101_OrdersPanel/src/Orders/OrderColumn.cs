// The orders table's columns that the panel reaches by index (the order of OrderTableItem's columns).
namespace OrdersPanel.Orders
{
    internal enum OrderColumn
    {
        PriceTrail = 17,
    }
}
