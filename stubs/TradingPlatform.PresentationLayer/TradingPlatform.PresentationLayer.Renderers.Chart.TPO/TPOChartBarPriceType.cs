// Stand-in for the trading platform's API: which price each bar of a TPO profile marks (the settings' list numbers them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartBarPriceType
    {
    }
}
