namespace Localization
{
    /// <summary>The cells' tooltips that the folder lacks: each gives its own name.</summary>
    internal static class Texts
    {
        internal static string DiagonalTooltip() => nameof(DiagonalTooltip);
        internal static string DisconnectedTooltip() => nameof(DisconnectedTooltip);
        internal static string NoDataTooltip() => nameof(NoDataTooltip);
        internal static string CalculatedTooltip() => nameof(CalculatedTooltip);
    }
}
