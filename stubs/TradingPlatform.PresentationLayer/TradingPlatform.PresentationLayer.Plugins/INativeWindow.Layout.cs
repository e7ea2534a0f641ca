// Stand-in for the trading platform's API: where a window sits in the window that it is embedded in, and its bounds.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface INativeWindow
    {
        NativeLayout Layout { get; }

        /// <summary>The window that this one is embedded in (ApplicationCommandSetParent), if any.</summary>
        INativeWindow ParentWindow { get; set; }
    }
}
