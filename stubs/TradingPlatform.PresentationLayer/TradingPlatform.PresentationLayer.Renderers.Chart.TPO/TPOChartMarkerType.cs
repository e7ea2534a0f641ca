// Stand-in for the trading platform's API: the TPO chart's marker shapes (the settings' list numbers them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartMarkerType
    {
    }
}
