// Stand-in for the trading platform's API: the default symbol that the user set in the general settings.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        public const string DefaultSymbolKey = "DefaultSymbol";

        public Symbol GetDefaultSymbol() => this.GetSettingValue(DefaultSymbolKey) as Symbol;
    }
}
