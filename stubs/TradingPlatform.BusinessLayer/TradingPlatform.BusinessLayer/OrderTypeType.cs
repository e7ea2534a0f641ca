// Stand-in for the trading platform's API: the kind of an order type (its behaviour, whatever its connection calls it).
namespace TradingPlatform.BusinessLayer
{
    public enum OrderTypeType
    {
        Other,
        Market,
        Limit,
        Stop,
        StopLimit,
        TrailingStop,
    }
}
