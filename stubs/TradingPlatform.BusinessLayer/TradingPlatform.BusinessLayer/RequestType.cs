// Stand-in for the trading platform's API: the kind of a trading request.
namespace TradingPlatform.BusinessLayer
{
    public enum RequestType
    {
        PlaceOrder,
        ModifyOrder,
        CancelOrder,
        ClosePosition,
        Custom,
        MovePosition,
        ModifyPosition,
    }
}
