namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder
{
    /// <summary>
    /// How the VWAP line is drawn: in one colour, or in the positive or negative line's colour by each item's direction.
    /// </summary>
    internal enum DvwapDrawingMethod
    {
        VwapAverage,
        Candle
    }
}
