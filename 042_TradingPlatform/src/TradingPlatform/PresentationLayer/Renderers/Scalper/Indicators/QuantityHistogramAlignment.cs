namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// Where a quantity column's histogram bar is anchored: at the left edge, or at the right edge (쒀쓯). The values are
    /// the ones the column's settings store.
    /// </summary>
    internal enum QuantityHistogramAlignment
    {
        쒀쓖 = 0,
        쒀쓯 = 1
    }
}
