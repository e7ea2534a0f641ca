namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Where a chart label's text stands against the point it is drawn at (written from its one caller, the custom
    /// profile's total label): by default it starts there; 쑽쑿 ends it there (the total stands left of the profile).
    /// </summary>
    internal enum ChartLabelAlignment
    {
        쑽쑿 = 1,
    }
}
