// Stand-in for the trading platform's API: the linking scope of the OrderParameters (not shared by default).
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes
{
    public sealed partial class OrderParametersLinkingScope : LinkingScope
    {
        public OrderParametersLinkingScope()
            : base("OrderParameters", false)
        {
        }
    }
}
