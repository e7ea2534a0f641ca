// Stand-in for the trading platform's API: a plug-in that links hands its argument to the panels linked with it.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>Hands the argument to the panels linked with this one (a plug-in that links).</summary>
        protected void PublishLinking(LinkingScope scope, object argument) => (this as ILinkable)?.PublishLinking(scope, argument);
    }
}
