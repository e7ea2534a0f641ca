/*
 * Trading actions taken on a chart; ChartVisualTrading receives one of them. None is 0 and the
 * members run to 22 in declaration order, so inserting a member renumbers every member after it.
 */
namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    public enum ChartTradingOperation
    {
        None,

        //new order
        PlaceNewOrder,

        //cancel
        CancelOrder,
        CancelOrdersAccount,
        CancelOrdersSymbol,

        ChangeToMarket,

        MoveOrder,
        ModifyOrderPosition,

        //position
        ClosePosition,
        CloseAllPosition,

        RollbackPosition,

        PlaceSL,
        PlaceTP,
        ModifySL,
        ModifyTP,

        RemoveSL,
        RemoveTP,

        ActionButton,
        BreakevenPoint,

        //for limit of selected orders
        CloseFewOrders,
        CloseFewPositions,

        MoveStopLimitLimitPrice,
        ShowChartContextMenu,
    }
}
