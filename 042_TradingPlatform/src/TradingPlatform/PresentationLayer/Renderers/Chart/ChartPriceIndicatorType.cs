namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// How the spread renderer marks the current prices (its "Indicator Type" selector): no marker, a marker on the
    /// price scale, a marker with a line across the window, or a marker with a line from the current bar.
    /// </summary>
    public enum ChartPriceIndicatorType
    {
        None,
        ScaleMarker,
        ScaleMarkerWithLine,
        ScaleMarkerWithLineToCur
    }
}
