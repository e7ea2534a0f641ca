// Stand-in for the trading platform's API: the base of the host's charts: the cursor and tooltip that it shows for a mouse
// position (none of its own here; the chart's renderers give theirs).
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBase
    {
        public string Tooltip { get; set; }

        public virtual NativeCursors GetCursor(ChartMouseNativeEventArgs e) => NativeCursors.Default;

        public virtual void UpdateTooltip(ChartMouseNativeEventArgs e = null) => this.Tooltip = null;
    }
}
