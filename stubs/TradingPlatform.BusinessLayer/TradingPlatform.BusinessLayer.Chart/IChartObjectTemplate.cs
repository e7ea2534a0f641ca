// Stand-in for the trading platform's API: a saved template of an object's settings.
namespace TradingPlatform.BusinessLayer.Chart
{
    public partial interface IChartObjectTemplate
    {
        string Name { get; }
    }
}
