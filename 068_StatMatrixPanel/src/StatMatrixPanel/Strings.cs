namespace StatMatrixPanel
{
    /// <summary>
    /// The table view's and theme's strings that the folder lacks: each gives its own name (the encoded table in
    /// Enums.cs, StatMatrixPanel.EncodedStrings.StringTable, has another API and nothing calls it).
    /// </summary>
    internal static class Strings
    {
        internal static string UpperTriangleValues() => nameof(UpperTriangleValues);
        internal static string LowerTriangleValues() => nameof(LowerTriangleValues);
        internal static string AllValues() => nameof(AllValues);
        internal static string SymbolHeader() => nameof(SymbolHeader);
        internal static string LocalizationGroup() => nameof(LocalizationGroup);
        internal static string DefaultFontFamily() => nameof(DefaultFontFamily);
        internal static string RegularFontWeight() => nameof(RegularFontWeight);
        internal static string FontSizeUnit() => nameof(FontSizeUnit);
        internal static string RgbaPrefix() => nameof(RgbaPrefix);
        internal static string RgbaSeparator() => nameof(RgbaSeparator);
        internal static string RgbaSuffix() => nameof(RgbaSuffix);
    }
}
