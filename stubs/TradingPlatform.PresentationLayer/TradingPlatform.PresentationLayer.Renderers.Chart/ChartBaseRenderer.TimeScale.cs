// Stand-in for the trading platform's API: a mouse press, move and release on the chart, offered to its renderers; one
// that handles it says so (the base handles none).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual bool ProcessMouseDown(ChartMouseNativeEventArgs e) => false;

        public virtual bool ProcessMouseMove(ChartMouseNativeEventArgs e) => false;

        public virtual bool ProcessMouseUp(ChartMouseNativeEventArgs e) => false;
    }
}
