namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// How the spread renderer shows the spread between bid and ask (its "Spread" selector): not at all, as a filled
    /// area, as lines, as lines with their prices, or as prices only.
    /// </summary>
    public enum ChartSpreadType
    {
        None,
        Area,
        Lines,
        LinesWithPrices,
        Price
    }
}
