namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// Which sides of the book a ladder quantity column serves: both, bids only (orders placed are buys) or asks only
    /// (orders placed are sells).
    /// </summary>
    internal enum QuantityDataType
    {
        쒀쓺,
        쒀쓠,
        쒀쒤
    }
}
