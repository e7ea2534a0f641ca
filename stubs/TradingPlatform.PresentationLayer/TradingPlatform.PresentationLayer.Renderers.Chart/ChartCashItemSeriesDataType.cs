// Stand-in for the trading platform's API: how a series' prices are shown on the price scale.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartCashItemSeriesDataType
    {
        Absolute,
        Log,
        Relative,
        True = Absolute,
    }
}
