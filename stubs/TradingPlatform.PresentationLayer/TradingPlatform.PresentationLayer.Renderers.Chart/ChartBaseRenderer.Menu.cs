// Stand-in for the trading platform's API: what a chart renderer adds when the chart asks: its context menu at a mouse
// position (none of the base's own), its texts localized again, and its status bar text (none).
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual NativeContextMenu GetContextMenu(NativeMouseEventArgs e, ChartBase chart) => null;

        public virtual void Localize()
        {
        }

        internal virtual string GetStatusBarText(ChartMouseNativeEventArgs e) => null;
    }
}
