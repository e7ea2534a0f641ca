// Stand-in for the trading platform's API: a chart mouse event's button, the chart window under it, and whether the
// chart is to be drawn again after it.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs
    {
        public new NativeMouseButtons Button
        {
            get => base.Button;
            set => base.Button = value;
        }

        public ChartWindow Window { get; set; }

        public bool NeedRedraw { get; set; }
    }
}
