namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The name of the VWAP renderer's deviation multiplier setting that the volume analysis screen's VWAP rows look up
    /// (another version's: the renderer's settings here hold the bands' own values, so none has this name).
    /// </summary>
    public partial class ChartVwapRenderer
    {
        public const string STANDARD_DEVIATION_MULT = nameof(STANDARD_DEVIATION_MULT);
    }
}
