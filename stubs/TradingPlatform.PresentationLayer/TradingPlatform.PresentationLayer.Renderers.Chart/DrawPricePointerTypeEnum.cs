// Stand-in for the trading platform's API: the kind of a price marker on the chart's price scale.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public enum DrawPricePointerTypeEnum
    {
        LowPriority,
        Indicator,
        BidAsk,
    }
}
