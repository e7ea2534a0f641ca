/*
 * Holds column-header localization keys as compile-time constants whose values equal their
 * identifiers, so callers pass a checked name instead of a literal.
 */
namespace LocalCopyTradingPanel.Misc
{
    /// <summary>
    /// The localization keys of the tables' column headers: each gives its own name.
    /// </summary>
    internal static class LocalizationKeys
    {
        public const string Action = nameof(Action);
        public const string Connection = nameof(Connection);
        public const string Dependencies = nameof(Dependencies);
        public const string Description = nameof(Description);
        public const string Entitlements = nameof(Entitlements);
        /// <summary>
        /// Prefixes stay in the value: GenericDate yields the text GenericDate, not Date.
        /// </summary>
        public const string GenericDate = nameof(GenericDate);
        public const string GenericMoney = nameof(GenericMoney);
        public const string GenericName = nameof(GenericName);
        public const string IsActivated = nameof(IsActivated);
        public const string OrderParameters = nameof(OrderParameters);
        public const string Source = nameof(Source);
        public const string Status = nameof(Status);
    }
}
