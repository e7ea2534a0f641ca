/*
 * Holds the option analytics panel's texts, setting ids and formats as constants whose values are
 * their own names. Because they are const, each value is copied into every place that uses it when
 * the code is compiled.
 */
namespace OptionAnalyticsPanel.Business
{
    /// <summary>
    /// The panel's texts, ids and formats (their resource is not in the repo): each gives its own name.
    /// </summary>
    internal static class Loc
    {
        /// <summary>
        /// All and None are plain words here, not wildcards: All holds "All" and None holds "None".
        /// </summary>
        internal const string All = nameof(All);
        internal const string BuyCall = nameof(BuyCall);
        internal const string BuyPut = nameof(BuyPut);
        internal const string BuyStock = nameof(BuyStock);
        internal const string CloseCall = nameof(CloseCall);
        internal const string ClosePut = nameof(ClosePut);
        internal const string CloseStock = nameof(CloseStock);
        internal const string ControlUniqueIdSplitting = nameof(ControlUniqueIdSplitting);
        /// <summary>
        /// A Format name holds no placeholders, so string.Format with it returns the name
        /// unchanged, whatever arguments are passed.
        /// </summary>
        internal const string ControlUniqueIdSplittingFormat = nameof(ControlUniqueIdSplittingFormat);
        internal const string None = nameof(None);
        /// <summary>
        /// The PaperRequestManager ids share one prefix but differ in their endings, so none of
        /// them collides with another when used as a key.
        /// </summary>
        internal const string PaperRequestManagerIsSelectedSettingId = nameof(PaperRequestManagerIsSelectedSettingId);
        internal const string PaperRequestManagerOrderTypeIdSettingId = nameof(PaperRequestManagerOrderTypeIdSettingId);
        internal const string PaperRequestManagerPriceSettingId = nameof(PaperRequestManagerPriceSettingId);
        internal const string PaperRequestManagerQuantitySettingId = nameof(PaperRequestManagerQuantitySettingId);
        internal const string PaperRequestManagerSideSettingId = nameof(PaperRequestManagerSideSettingId);
        internal const string PaperRequestManagerStrategyIdSettingId = nameof(PaperRequestManagerStrategyIdSettingId);
        internal const string PaperRequestManagerStrategyNameSettingId = nameof(PaperRequestManagerStrategyNameSettingId);
        internal const string PaperRequestManagerStrategyTradingIdSettingId = nameof(PaperRequestManagerStrategyTradingIdSettingId);
        internal const string PaperRequestManagerSymbolSettingId = nameof(PaperRequestManagerSymbolSettingId);
        internal const string PaperRequestManagerTradingQuantitySettingId = nameof(PaperRequestManagerTradingQuantitySettingId);
        /// <summary>
        /// The numbers are part of the names, and the entries are listed in text order. So
        /// PriceSpectrum19 comes after PriceSpectrum125, and PriceSpectrum500 comes before
        /// PriceSpectrum75. The order has no effect on the values.
        /// </summary>
        internal const string PriceSpectrum1 = nameof(PriceSpectrum1);
        internal const string PriceSpectrum125 = nameof(PriceSpectrum125);
        internal const string PriceSpectrum19 = nameof(PriceSpectrum19);
        internal const string PriceSpectrum25 = nameof(PriceSpectrum25);
        internal const string PriceSpectrum250 = nameof(PriceSpectrum250);
        internal const string PriceSpectrum38 = nameof(PriceSpectrum38);
        internal const string PriceSpectrum500 = nameof(PriceSpectrum500);
        internal const string PriceSpectrum75 = nameof(PriceSpectrum75);
        internal const string RequestSettingId = nameof(RequestSettingId);
        internal const string SellCall = nameof(SellCall);
        internal const string SellPut = nameof(SellPut);
        internal const string SellStock = nameof(SellStock);
        /// <summary>
        /// ServerResponseOptionArray and ServerResponseOptionTable hold different strings that
        /// differ only after ServerResponseOption.
        /// </summary>
        internal const string ServerResponseOptionArray = nameof(ServerResponseOptionArray);
        internal const string ServerResponseOptionTable = nameof(ServerResponseOptionTable);
        /// <summary>
        /// Like the splitting format above, these two formats hold no placeholders.
        /// </summary>
        internal const string StrategyPanelDatePathFormat = nameof(StrategyPanelDatePathFormat);
        internal const string StrategyToolbarDaysToExpirationFormat = nameof(StrategyToolbarDaysToExpirationFormat);
    }
}
