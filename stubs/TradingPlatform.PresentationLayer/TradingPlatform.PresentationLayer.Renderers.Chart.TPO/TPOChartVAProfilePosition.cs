// Stand-in for the trading platform's API: where the TPO chart's volume profile stands.
namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public enum TPOChartVAProfilePosition
    {
        Bottom,
        Right,
    }
}
