// Stand-in for the trading platform's API: the caption of a plug-in's window, which shows the link colour.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class WindowCaptionRenderer
    {
        public LinkingColor LinkingColor { get; set; }
    }
}
