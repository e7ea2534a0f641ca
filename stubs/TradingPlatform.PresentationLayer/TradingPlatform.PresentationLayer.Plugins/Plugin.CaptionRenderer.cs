// Stand-in for the trading platform's API: the platform creates the caption of a window that shows a header through
// its plug-in (the stand-in window draws no caption, so it doesn't call it).
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual void InitializeCaptionRenderer() => this.CaptionRenderer = new WindowCaptionRenderer();
    }
}
