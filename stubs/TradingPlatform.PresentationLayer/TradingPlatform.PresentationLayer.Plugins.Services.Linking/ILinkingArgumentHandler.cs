// Stand-in for the trading platform's API: a linked panel that takes a scope's value itself (true: handled).
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking
{
    public partial interface ILinkingArgumentHandler
    {
        bool HandleLinkingArgument(LinkingScope scope, object argument);
    }
}
