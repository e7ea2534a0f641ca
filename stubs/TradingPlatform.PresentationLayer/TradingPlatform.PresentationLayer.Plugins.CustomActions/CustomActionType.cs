// Stand-in for the trading platform's API: the kinds of custom action (a setting "Type" holds it as a number; a table alert's editor offers its own set).
namespace TradingPlatform.PresentationLayer.Plugins.CustomActions
{
    public enum CustomActionType
    {
        Message = 1,
        Sound = 2,
        EnablePlatformByTime,
        DisablePlatformByTime,
        ColoringCell, ColoringRow,
        PlaceOrder, PlaceBuyMarkerOrder, PlaceSellMarkerOrder,
        CancelAllOrders, CancelBuyOrders, CancelSellOrders, CancelLimitOrders, CancelStopOrders,
        CloseAllPositions, ClosePositionBySymbol, CloseNegativePositions, ClosePositivePositions, CloseLongPositions, CloseShortPositions,
        Flatten,
        Webhook,
    }
}
