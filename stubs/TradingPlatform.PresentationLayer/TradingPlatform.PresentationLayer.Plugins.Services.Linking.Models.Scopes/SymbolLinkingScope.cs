// Stand-in for the trading platform's API: the linking scope of the Symbol (shared by default).
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes
{
    public sealed partial class SymbolLinkingScope : LinkingScope
    {
        public SymbolLinkingScope()
            : base("Symbol", true)
        {
        }
    }
}
