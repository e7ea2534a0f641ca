// Stand-in for the trading platform's API: a link colour that was changed or removed.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs
{
    public partial class LinkingEventArgs : System.EventArgs
    {
        public LinkingColor LinkingColor { get; set; }
    }
}
