// Stand-in for the trading platform's API: the caption shows that keyboard trading is on; its layout in the window; a
// redraw of its background asked for.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class WindowCaptionRenderer
    {
        public bool IsKeyboardTrading { get; set; }

        public NativeLayout Layout { get; } = new NativeLayout();

        /// <summary>How many times a redraw of the background was asked for.</summary>
        public int BackgroundRedraws { get; private set; }

        public void BGisDirty() => this.BackgroundRedraws++;
    }
}
