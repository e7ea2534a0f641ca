// Stand-in for the trading platform's API: how the chart draws its bars (its styles).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum ChartDrawingType
    {
        Bars,
        BarHL,
        Line,
        DotLine,
        Area,
        SingleCandle,
    }
}
