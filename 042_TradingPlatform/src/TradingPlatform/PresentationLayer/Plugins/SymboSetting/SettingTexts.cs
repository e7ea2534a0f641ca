namespace TradingPlatform.PresentationLayer.Plugins.SymboSetting
{
    /// <summary>
    /// Texts (localization keys) and editor ids of the arbitrage symbol list; each is its own name.
    /// </summary>
    internal static class SettingTexts
    {
        internal const string SettingArbitrageInfo = nameof(SettingArbitrageInfo);
        internal const string Add = nameof(Add);
        internal const string AddSymbol = nameof(AddSymbol);
        internal const string SetValidSymbol = nameof(SetValidSymbol);
        internal const string BaseTradingQuanity = nameof(BaseTradingQuanity);
        internal const string QuotingTradingQuanity = nameof(QuotingTradingQuanity);
        internal const string BaseMaxTradingQuanity = nameof(BaseMaxTradingQuanity);
        internal const string QuotingMaxTradingQuanity = nameof(QuotingMaxTradingQuanity);
        internal const string UnitQuantity = nameof(UnitQuantity);
    }
}
