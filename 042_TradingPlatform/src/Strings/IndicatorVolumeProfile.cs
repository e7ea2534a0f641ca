namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The volume profile's texts that the folder names and lacks: each gives its own name (the
    /// resources they stood for are not here).
    /// </summary>
    internal static partial class IndicatorVolumeProfile
    {
        internal static string Types => nameof(Types);
    }
}
