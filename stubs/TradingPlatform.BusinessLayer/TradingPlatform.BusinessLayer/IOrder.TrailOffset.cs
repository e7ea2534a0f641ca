// Stand-in for the trading platform's API: an order's trailing offset (none for an order kind that has none).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        double TrailOffset => double.NaN;
    }
}
