// The module's string constants that its files name and the folder lacks: each gives its own name (DESIGN.md
// "Hidden strings"), so that the keys and descriptions stay distinct and stable.
namespace MarketHeatMapPanel
{
    internal static class Strings
    {
        internal const string Sector = nameof(Sector);
        internal const string Moniker = nameof(Moniker);
        internal const string Last = nameof(Last);
        internal const string MarketCap = nameof(MarketCap);
        internal const string LocGroup_HeatMap = nameof(LocGroup_HeatMap);
        internal const string General_Color = nameof(General_Color);
        internal const string General_Chart = nameof(General_Chart);
        internal const string Underscore = nameof(Underscore);

        internal static string NoValue() => nameof(NoValue);
        internal static string PlusSign() => nameof(PlusSign);
        internal static string PercentSign() => nameof(PercentSign);
    }
}
