// Stand-in for the trading platform's API: a value published to the panels of a link colour for one scope.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs
{
    public partial class LinkingParametersEventArgs : LinkingEventArgs
    {
        public LinkingScope LinkingScope { get; set; }
        public object Argument { get; set; }
    }
}
