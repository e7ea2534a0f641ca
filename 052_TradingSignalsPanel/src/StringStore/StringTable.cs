/*
 * Gives the signals panel its ids, binding paths, style keys and plug-in names as getters that
 * each return their own name through nameof, so BuyStyle() returns "BuyStyle".
 */
namespace StringStore
{
    /// <summary>
    /// The panel's strings that the folder lacks (element ids, binding paths, plug-in names): each gives its own name.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Every name here is distinct, so no two getters return the same text, and each value is
        /// fixed at compile time.
        /// </summary>
        internal static string ButtonTargetProperty() => nameof(ButtonTargetProperty);
        internal static string BuyStyle() => nameof(BuyStyle);
        internal static string CommentId() => nameof(CommentId);
        internal static string ConfidenceId() => nameof(ConfidenceId);
        internal static string DataContextProperty() => nameof(DataContextProperty);
        internal static string DetailsScreenName() => nameof(DetailsScreenName);
        internal static string DetailsScreenTemplateName() => nameof(DetailsScreenTemplateName);
        internal static string EmittedAtId() => nameof(EmittedAtId);
        internal static string EntryId() => nameof(EntryId);
        internal static string ExpiresAtId() => nameof(ExpiresAtId);
        /// <summary>
        /// Keys stay stable only while method names do; renaming one changes the key it yields.
        /// </summary>
        internal static string OpenOrderEntryKey() => nameof(OpenOrderEntryKey);
        internal static string PlaceLongId() => nameof(PlaceLongId);
        internal static string PlaceLongSource() => nameof(PlaceLongSource);
        internal static string PlaceShortId() => nameof(PlaceShortId);
        internal static string PlaceShortSource() => nameof(PlaceShortSource);
        internal static string ReasonId() => nameof(ReasonId);
        internal static string SellStyle() => nameof(SellStyle);
        internal static string SideId() => nameof(SideId);
        internal static string SideProperty() => nameof(SideProperty);
        /// <summary>
        /// Separators are whole words: joining "a" and "b" with SideSeparator() gives
        /// "aSideSeparatorb", and StatusSeparator and TitleSeparator behave the same way.
        /// </summary>
        internal static string SideSeparator() => nameof(SideSeparator);
        internal static string StatusContext() => nameof(StatusContext);
        internal static string StatusId() => nameof(StatusId);
        /// <summary>
        /// StatusKey(), StatusId() and StatusSource() return three different words, though their
        /// names share a prefix.
        /// </summary>
        internal static string StatusKey() => nameof(StatusKey);
        internal static string StatusSeparator() => nameof(StatusSeparator);
        internal static string StatusSource() => nameof(StatusSource);
        internal static string StatusTargetProperty() => nameof(StatusTargetProperty);
        internal static string StopLossId() => nameof(StopLossId);
        internal static string StyleProperty() => nameof(StyleProperty);
        internal static string SymbolId() => nameof(SymbolId);
        internal static string TargetId() => nameof(TargetId);
        internal static string TitleContext() => nameof(TitleContext);
        internal static string TitleSeparator() => nameof(TitleSeparator);
    }
}
