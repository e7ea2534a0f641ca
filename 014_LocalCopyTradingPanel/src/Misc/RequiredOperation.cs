/*
 * Enumerates the order and position actions that can be required: placing normally or
 * aggressively, modifying, cancelling, closing a position, linking orders, or none.
 */
namespace LocalCopyTradingPanel.Misc
{
    public enum RequiredOperation
    {
        None,
        PlaceOrder,
        PlaceOrderAggressive,
        ModifyOrder,
        ModifyToAggressiveZone,
        CancelOrder,
        ClosePosition,
        LinkOrders
    }
}
