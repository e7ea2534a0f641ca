// Stand-in for the trading platform's API: a mouse event of the chart's control turned into the chart's own (its location and window).
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBase
    {
        public virtual ChartMouseNativeEventArgs ImproveArgs(NativeMouseEventArgs e) =>
            new ChartMouseNativeEventArgs { Location = e.Location, Button = e.Button };
    }
}
