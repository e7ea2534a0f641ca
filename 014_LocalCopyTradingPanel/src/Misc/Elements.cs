/*
 * Holds string constants that other code can use as element ids, so each id is spelled once and
 * checked by the compiler. Because of nameof, each value matches its identifier exactly, including
 * case.
 */
namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The html ids of the symbols mapping view's elements: each gives its own name.
    /// </summary>
    internal static class Elements
    {
        public const string TitleLabel = nameof(TitleLabel);
        public const string NoFoundBlock = nameof(NoFoundBlock);
        public const string NoFoundMessageLabel = nameof(NoFoundMessageLabel);
        public const string RemoveFoundItemsButton = nameof(RemoveFoundItemsButton);
        public const string ExtendFoundItemsButton = nameof(ExtendFoundItemsButton);
        public const string CollapseFoundItemsButton = nameof(CollapseFoundItemsButton);
        public const string PercentSpecifiedLabel = nameof(PercentSpecifiedLabel);
        public const string CopyExactSymbolButton = nameof(CopyExactSymbolButton);
        public const string ResetSymbolMappingButton = nameof(ResetSymbolMappingButton);
        /// <summary>
        /// Renaming any constant here also changes its string value, so a lookup that still uses
        /// the old literal text would no longer match.
        /// </summary>
        public const string SymbolsMappingTable = nameof(SymbolsMappingTable);
    }
}
