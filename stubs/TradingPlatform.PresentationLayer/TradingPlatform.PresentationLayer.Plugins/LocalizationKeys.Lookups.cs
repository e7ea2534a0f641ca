// Stand-in for the trading platform's API: the localization keys of the lookups' filter buttons.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class LocalizationKeys
    {
        public const string _GlobalVariables = nameof(_GlobalVariables);
        public const string _0of1 = nameof(_0of1);
        public const string All = nameof(All);
        public const string SymbolType = nameof(SymbolType);
    }
}
