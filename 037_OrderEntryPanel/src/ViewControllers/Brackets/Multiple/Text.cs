/*
 * Constants whose values are their own identifiers, so renaming one changes the id part or text it
 * produces, and no two of them share a value.
 */
namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    /// <summary>
    /// Element id suffixes, classes and texts of a group of brackets (own names).
    /// </summary>
    internal static class Text
    {
        /// <summary>
        /// Add is a prefix of AddBracketLabelSuffix and AddFor, Currency of CurrencyButton, and
        /// Percent of PercentButtonSuffix, PercentageButtonsSuffix and PercentsButton, so a
        /// starts-with match on the shorter value also hits the longer ones.
        /// </summary>
        internal const string Add = nameof(Add);
        internal const string AddBracketLabelSuffix = nameof(AddBracketLabelSuffix);
        internal const string AddFor = nameof(AddFor);
        internal const string BlinkText = nameof(BlinkText);
        internal const string ButtonSuffix = nameof(ButtonSuffix);
        internal const string Common = nameof(Common);
        internal const string Currency = nameof(Currency);
        internal const string CurrencyButton = nameof(CurrencyButton);
        internal const string EnabledSuffix = nameof(EnabledSuffix);
        internal const string ItemsSuffix = nameof(ItemsSuffix);
        internal const string LabelSuffix = nameof(LabelSuffix);
        internal const string MustBeDefined = nameof(MustBeDefined);
        internal const string OneBracket = nameof(OneBracket);
        internal const string OrdersPercentageMustBeDefined = nameof(OrdersPercentageMustBeDefined);
        internal const string Percent = nameof(Percent);
        internal const string PercentButtonSuffix = nameof(PercentButtonSuffix);
        internal const string PercentageButtonsSuffix = nameof(PercentageButtonsSuffix);
        internal const string PercentsButton = nameof(PercentsButton);
        internal const string PreviewSuffix = nameof(PreviewSuffix);
        /// <summary>
        /// QuantitySeparator and QuantitySeparator2 hold different strings, the second ending in
        /// the digit 2, though one is a prefix of the other.
        /// </summary>
        internal const string QuantitySeparator = nameof(QuantitySeparator);
        internal const string QuantitySeparator2 = nameof(QuantitySeparator2);
        internal const string ValidationLabelSuffix = nameof(ValidationLabelSuffix);
    }
}
