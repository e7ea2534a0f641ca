// Stand-in for the trading platform's API: which units a chart writes a span of time in (All: days to seconds).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum TimeSpanFormat
    {
        All,
    }
}
