// Stand-in for the trading platform's API: the layout of the control that a renderer draws into.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers
{
    public abstract partial class Renderer
    {
        public NativeLayout Layout { get; } = new NativeLayout();
    }
}
