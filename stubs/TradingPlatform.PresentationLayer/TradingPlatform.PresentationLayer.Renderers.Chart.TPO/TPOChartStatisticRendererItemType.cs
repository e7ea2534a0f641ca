// Stand-in for the trading platform's API: the values that the TPO chart's statistics show per profile.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartStatisticRendererItemType
    {
        TPO,
        RF,
        POC,
        MidPoint,
        ValueAreaTop,
        ValueAreaBottom,
        Volume,
    }
}
