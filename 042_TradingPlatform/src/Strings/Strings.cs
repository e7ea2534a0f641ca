namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The chart renderers' texts that the folder names and lacks: each gives its own name (the
    /// resources they stood for are not here).
    /// </summary>
    internal static partial class Strings
    {
        internal static string ChartCustomRange => nameof(ChartCustomRange);
        internal static string LeftProfile => nameof(LeftProfile);
        internal static string RightProfile => nameof(RightProfile);
    }
}
