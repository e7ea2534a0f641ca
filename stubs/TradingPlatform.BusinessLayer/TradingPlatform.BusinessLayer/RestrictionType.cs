// Stand-in for the trading platform's API: the trading operations that the platform's rules may restrict.
namespace TradingPlatform.BusinessLayer
{
    public enum RestrictionType
    {
        CancelOrders,
        ClosePosition,
        CloseOrder,
    }
}
