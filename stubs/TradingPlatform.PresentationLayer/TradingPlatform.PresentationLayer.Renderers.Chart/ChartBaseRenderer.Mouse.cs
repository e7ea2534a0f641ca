// Stand-in for the trading platform's API: a click on the chart, offered to its renderers; one that handles it says so.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual bool ProcessMouseClick(ChartMouseNativeEventArgs e) => false;
    }
}
