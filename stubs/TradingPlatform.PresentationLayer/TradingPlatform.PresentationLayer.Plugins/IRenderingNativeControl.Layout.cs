// Stand-in for the trading platform's API: a rendering control is a native control of its window's grid.

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IRenderingNativeControl : INativeControl
    {
    }
}
