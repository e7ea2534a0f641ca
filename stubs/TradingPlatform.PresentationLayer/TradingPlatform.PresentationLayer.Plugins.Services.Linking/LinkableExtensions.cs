// Stand-in for the trading platform's API: a linked panel publishes its value for a scope to the panels of its colour.
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public static partial class LinkableExtensions
    {
        public static void PublishLinking(this ILinkable linkable, LinkingScope scope, object argument)
        {
            var state = linkable.LinkingState;
            if (state.SelectedColor == null || state.IsApplyingNow || argument == null || System.Array.IndexOf(state.SelectedScopes, scope) < 0)
                return;
            Application.Instance.Linking.UpdateLinkingState(state.SelectedColor, scope, argument);
        }
    }
}
