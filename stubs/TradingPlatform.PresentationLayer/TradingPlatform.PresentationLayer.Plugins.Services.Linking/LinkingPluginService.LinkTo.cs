// Stand-in for the trading platform's API: links the plug-in in one more scope (as ticking that scope in its link menu
// does), leaving its other scopes as they are.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial class LinkingPluginService
    {
        public void LinkTo(LinkingScope scope)
        {
            if (this.selectedScopes.Contains(scope))
                return;
            var prevScopes = this.selectedScopes.ToArray();
            this.selectedScopes.Add(scope);
            if (this.SelectedColor != null)
                this.PublishLinking(this.SelectedColor, scope);
            this.OnLinkingStateChanged(prevScopes);
        }
    }
}
