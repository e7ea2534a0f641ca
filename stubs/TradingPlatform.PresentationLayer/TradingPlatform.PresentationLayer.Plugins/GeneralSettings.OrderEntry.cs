// Stand-in for the trading platform's API: the default symbol and account that the user set in the general settings
// (the account only for a symbol of its connection, else the symbol's own default account).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        public const string DefaultSymbolKey = "DefaultSymbol";
        public const string DefaultAccountKey = "DefaultAccount";

        public Symbol GetDefaultSymbol() => this.GetSettingValue(DefaultSymbolKey) as Symbol;

        public Account GetDefaultAccount(Symbol symbol) =>
            this.GetSettingValue(DefaultAccountKey) is Account account && account.ConnectionId == symbol?.ConnectionId ? account : symbol?.GetDefaultAccount();
    }
}
