namespace TradingPlatform.PresentationLayer.Renderers.LadderView
{
    /// <summary>
    /// Explicit values keep stored settings stable; NoCentering has value 0, so it is the default.
    /// </summary>
    public enum AutoCenteringMode
    {
        NoCentering = 0,
        AutoCentering = 1,
        KeepInView = 2,
        // The names the ladder panel (086) uses.
        None = NoCentering,
        Fast = AutoCentering,
        Precision = KeepInView,
    }
}
