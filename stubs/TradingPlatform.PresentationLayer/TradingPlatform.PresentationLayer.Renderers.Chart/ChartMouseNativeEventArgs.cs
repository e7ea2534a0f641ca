// Stand-in for the trading platform's API: a mouse event over a chart (a native control's mouse event).
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartMouseNativeEventArgs : NativeMouseEventArgs
    {
    }
}
