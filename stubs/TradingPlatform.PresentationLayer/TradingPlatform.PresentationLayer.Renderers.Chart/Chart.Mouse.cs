// Stand-in for the trading platform's API: the last mouse move over the chart (none until the mouse moves over it).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public ChartMouseNativeEventArgs lastMouseMoveArgs;
    }
}
