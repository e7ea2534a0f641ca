// Stand-in for the trading platform's API: a panel's change of link colour or scopes.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs
{
    public partial class LinkingEntityEventArgs : System.EventArgs
    {
        public LinkingColor PreviousLinkingColor { get; set; }
        public LinkingColor LinkingColor { get; set; }
        public LinkingScope[] PreviousSelectedScopes { get; set; }
        public LinkingScope[] SelectedScopes { get; set; }
    }
}
