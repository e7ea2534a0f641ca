// Stand-in for the trading platform's API: whether the window's caption shows its action button.
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class WindowCaptionRenderer
    {
        public bool ShowActionButton { get; set; } = true;
    }
}
