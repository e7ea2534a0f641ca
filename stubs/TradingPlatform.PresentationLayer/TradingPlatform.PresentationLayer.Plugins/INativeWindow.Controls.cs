// Stand-in for the trading platform's API: a rendering control that the window names itself.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        IRenderingNativeControl CreateRenderingControl();
    }
}
