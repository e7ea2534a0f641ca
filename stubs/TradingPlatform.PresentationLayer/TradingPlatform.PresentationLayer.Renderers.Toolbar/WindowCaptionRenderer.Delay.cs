// Stand-in for the trading platform's API: the delay of the panel's data that its caption shows (milliseconds).
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class WindowCaptionRenderer
    {
        public int DelayValueMs { get; set; }
    }
}
