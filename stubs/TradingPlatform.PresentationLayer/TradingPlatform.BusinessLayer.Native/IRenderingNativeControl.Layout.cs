// Stand-in for the trading platform's API: a rendering control is a native control of its window's grid.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.BusinessLayer.Native
{
    public partial interface IRenderingNativeControl : INativeControl
    {
    }
}
