namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// Chooses which grid lines the table draws.
    /// </summary>
    public enum TableGridType
    {
        Vertical,
        Horizontal,
        All,
        None,
        GroupRow
    }
}
