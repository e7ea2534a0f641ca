namespace OrderEntryPanel;

using TradingPlatform.BusinessLayer;

/// <summary>
/// Localization keys of the order entry view's labels (own names), and their localized text.
/// </summary>
internal static class MultilanguageField
{
    internal const string BracketsMode = nameof(BracketsMode);
    internal const string BracketsModeTPSL = nameof(BracketsModeTPSL);
    internal const string BracketsModeSLTP = nameof(BracketsModeSLTP);
    internal const string AccountSelectorLabel = nameof(AccountSelectorLabel);

    /// <summary>
    /// The localized text of the key, or the value given for an empty one.
    /// </summary>
    internal static string _(this string key, string comment = null, string valueIfEmpty = null)
    {
        string text = loc._(key, comment);
        return string.IsNullOrEmpty(text) ? valueIfEmpty : text;
    }
}
