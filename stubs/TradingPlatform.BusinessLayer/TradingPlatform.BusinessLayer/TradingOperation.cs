// Stand-in for the trading platform's API: a trading operation that the rules manager may allow or refuse.
namespace TradingPlatform.BusinessLayer
{
    public enum TradingOperation
    {
        Buy,
        Sell,
        PlaceOrder,
        CreateOrder = PlaceOrder,
    }
}
