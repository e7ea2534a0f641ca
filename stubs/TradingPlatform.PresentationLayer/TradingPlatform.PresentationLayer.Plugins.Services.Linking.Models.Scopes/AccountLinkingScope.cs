// Stand-in for the trading platform's API: the linking scope of the Account (shared by default).
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes
{
    public sealed partial class AccountLinkingScope : LinkingScope
    {
        public AccountLinkingScope()
            : base("Account", true)
        {
        }
    }
}
