namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// What a quantity column's histogram shows: shaded by the row's quantity (쒀쑻), a plain fill (쒀쒳), or the row's
    /// orders one by one (쒀쒁, market by order). The values are the ones the column's settings store.
    /// </summary>
    internal enum QuantityDisplayMode
    {
        쒀쑻 = 0,
        쒀쒳 = 1,
        쒀쒁 = 2
    }
}
