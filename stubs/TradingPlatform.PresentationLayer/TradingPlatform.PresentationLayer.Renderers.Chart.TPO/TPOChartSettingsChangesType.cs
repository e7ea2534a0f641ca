// Stand-in for the trading platform's API: what part of the TPO chart's settings changed.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartSettingsChangesType
    {
        Aggregation,
    }
}
