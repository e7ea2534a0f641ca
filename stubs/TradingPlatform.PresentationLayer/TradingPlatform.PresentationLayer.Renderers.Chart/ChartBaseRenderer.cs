// Stand-in for the trading platform's API: the base of what draws on a chart; by default it asks for no cursor and no
// tooltip, so the next renderer (or the chart) is asked.
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual NativeCursors GetCursor(ChartMouseNativeEventArgs e) => NativeCursors.None;

        public virtual string TryShowTooltip(ChartMouseNativeEventArgs e) => null;
    }
}
