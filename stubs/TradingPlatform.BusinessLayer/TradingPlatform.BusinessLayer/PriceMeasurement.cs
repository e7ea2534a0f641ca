// Stand-in for the trading platform's API: how a stop loss or take profit price is given.
namespace TradingPlatform.BusinessLayer
{
    public enum PriceMeasurement
    {
        Absolute,
        Offset,
        Relative,
        Price = Absolute,
    }
}
