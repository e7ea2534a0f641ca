// Stand-in for the trading platform's API: where a rendering control sits in its window's grid.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class RenderingNativeControl
    {
        public NativeLayout Layout { get; } = new NativeLayout();
    }
}
