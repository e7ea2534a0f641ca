namespace 글
{
    /// <summary>
    /// The folder's hidden strings that the repo lacks, read as properties: each gives its own name, so that keys
    /// stay distinct and stable (the encoded table they stood for is not here).
    /// </summary>
    internal static class 글온
    {
        internal static string BalanceSnapshot => nameof(BalanceSnapshot);
        internal static string BarracksSneeze => nameof(BarracksSneeze);
        internal static string Coal => nameof(Coal);
        internal static string CurrencyAccounts => nameof(CurrencyAccounts);
        internal static string DandelionAndFern => nameof(DandelionAndFern);
        internal static string Endless => nameof(Endless);
        internal static string FoundationSprinkle => nameof(FoundationSprinkle);
        internal static string GetBalanceSnapshot => nameof(GetBalanceSnapshot);
        internal static string HangerCrystalRainbow => nameof(HangerCrystalRainbow);
        internal static string Hyori => nameof(Hyori);
        internal static string LifeJournal => nameof(LifeJournal);
        internal static string NeonWords => nameof(NeonWords);
        internal static string Preview => nameof(Preview);
        internal static string ProtectorSpot => nameof(ProtectorSpot);
        internal static string SheBuiltAHome => nameof(SheBuiltAHome);
        internal static string Trust => nameof(Trust);
        internal static string WhiteMoss => nameof(WhiteMoss);
        internal static string Yearbook => nameof(Yearbook);
    }
}
