// Stand-in for the trading platform's API: how a chart series finds the bar of a screen index (Exactly: that bar only).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartCashItemSeriesGetIndexType
    {
        Exactly,
    }
}
