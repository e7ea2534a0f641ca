// Stand-in for the trading platform's API: what the business layer knows of a chart (the presentation layer's Chart).
namespace TradingPlatform.BusinessLayer.Chart
{
    public partial interface IChart
    {
    }
}
