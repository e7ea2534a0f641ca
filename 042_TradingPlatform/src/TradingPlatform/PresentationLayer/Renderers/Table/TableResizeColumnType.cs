namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// Tells whether a column resize started from the header or from the grid.
    /// </summary>
    public enum TableResizeColumnType
    {
        Header,
        Grid,
        BothDisplayed,
        AllCells,
        ResizeAllVisibleColumns
    }
}
