// Stand-in for the trading platform's API: what the alert settings window of a chart is opened with.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class AlertSettings
    {
        public Chart Chart { get; set; }
    }
}
