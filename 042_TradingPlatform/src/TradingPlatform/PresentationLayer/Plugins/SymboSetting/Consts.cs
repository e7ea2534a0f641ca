namespace TradingPlatform.PresentationLayer.Plugins.SymboSetting
{
    /// <summary>
    /// Template and element names of the arbitrage symbol list's view; each is its own name.
    /// </summary>
    internal static class Consts
    {
        internal const string DefaultParentElementId = nameof(DefaultParentElementId);
        internal const string UmpTemplateHtmlId = nameof(UmpTemplateHtmlId);
        internal const string BaseConfigValueHtmlPath = nameof(BaseConfigValueHtmlPath);
        internal const string QuotingConfigValueHtmlPath = nameof(QuotingConfigValueHtmlPath);
        internal const string WarningHtmlPath = nameof(WarningHtmlPath);
    }
}
