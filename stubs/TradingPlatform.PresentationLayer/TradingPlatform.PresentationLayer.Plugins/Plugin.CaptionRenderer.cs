// Stand-in for the trading platform's API: the platform creates the caption of a plug-in's window through its plug-in
// before it initializes it (the stand-in window keeps it but draws none).
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual void InitializeCaptionRenderer() => this.CaptionRenderer = new WindowCaptionRenderer();

        internal void CreateCaptionRenderer() => this.InitializeCaptionRenderer();
    }
}
