namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The localization groups that the folder's texts name and lacks: each gives its own name (the
    /// resources they stood for are not here).
    /// </summary>
    internal static partial class StringsLoc
    {
        internal static string Main => nameof(Main);
    }
}
