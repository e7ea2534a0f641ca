namespace a
{
    // The power trades table's hidden names (its plug-in name, folder, events, setting keys and texts), which the repo
    // lacks: each gives its own name, so that names, events and keys stay distinct and stable (no text is guessed).
    internal static class PowerTradesTablePanel_m
    {
        internal const string ć1 = nameof(ć1);
        internal const string ć2 = nameof(ć2);
        internal const string ć4 = nameof(ć4);
        internal const string ć5 = nameof(ć5);
        internal const string ć6 = nameof(ć6);
        internal const string ć7 = nameof(ć7);
        internal const string ć8 = nameof(ć8);
        internal const string ć9 = nameof(ć9);
        internal const string ć12 = nameof(ć12);
    }

    internal static class table_m
    {
        internal const string Ę1 = nameof(Ę1);
        internal const string ć3 = nameof(ć3);
        internal const string ć18 = nameof(ć18);
        internal const string ć19 = nameof(ć19);
    }

    internal static class cells_m
    {
        internal const string ĠĴĵ = nameof(ĠĴĵ);
        internal const string ĠĴĶ = nameof(ĠĴĶ);
        internal const string ĠĶĶ = nameof(ĠĶĶ);
        internal const string Ġķķ = nameof(Ġķķ);
        internal const string ĠķĶ = nameof(ĠķĶ);
    }

    internal static class chart_page_m
    {
        internal const string ĠķĴ = nameof(ĠķĴ);
    }

    internal static class chart_file_m
    {
        internal const string Ġ = nameof(Ġ);
    }
}
