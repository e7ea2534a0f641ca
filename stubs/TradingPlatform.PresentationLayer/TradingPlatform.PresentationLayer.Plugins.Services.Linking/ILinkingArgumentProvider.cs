// Stand-in for the trading platform's API: a linked panel that gives its own value for a scope.
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial interface ILinkingArgumentProvider
    {
        bool TryGetLinkingArgument(LinkingScope scope, out object argument);
    }
}
