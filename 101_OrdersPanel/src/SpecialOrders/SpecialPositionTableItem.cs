// The positions row of the special (venue) panels: a positions row that shares its quantity-in-lots setting.
namespace OrdersPanel.SpecialOrders
{
    internal class SpecialPositionTableItem : Positions.PositionTableItem
    {
    }
}
