// Stand-in for the trading platform's API: the keys under which the platform hands a plug-in that it opens the symbol
// and the account of the panel it is linked with.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public const string SymbolLinkingKey = nameof(SymbolLinkingKey);
        public const string AccountLinkingKey = nameof(AccountLinkingKey);
    }
}
