// Stand-in for the trading platform's API: a rendering control that the window names after its place.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeWindow
    {
        public IRenderingNativeControl CreateRenderingControl() => this.CreateRenderingControl("control" + this.RenderingControls.Count);
    }
}
