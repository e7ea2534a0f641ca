namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The power trades renderer's resources that the folder names and lacks: each gives its own name.
    /// </summary>
    internal static class PowerTradesRenderersResources
    {
        internal static string Percent => nameof(Percent);
    }
}
