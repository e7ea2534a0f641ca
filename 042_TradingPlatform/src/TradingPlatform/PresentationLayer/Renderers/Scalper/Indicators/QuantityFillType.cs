namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// How a quantity column fills its histogram: a bar as long as the row's share of the maximum (쒀쓴), none (쒀쓢), or the
    /// whole cell (쒀쓀). The values are the ones the column's settings store.
    /// </summary>
    internal enum QuantityFillType
    {
        쒀쓴 = 0,
        쒀쓢 = 1,
        쒀쓀 = 2
    }
}
