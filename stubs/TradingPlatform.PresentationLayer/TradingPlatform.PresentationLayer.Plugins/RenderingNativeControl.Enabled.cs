// Stand-in for the trading platform's API: whether the user can work the rendering control.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class RenderingNativeControl
    {
        public bool IsEnabled { get; set; } = true;
    }
}
