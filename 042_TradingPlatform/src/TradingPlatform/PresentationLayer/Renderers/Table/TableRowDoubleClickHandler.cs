namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// The source of the delegate which is actually raised, when somebody had been double-clicked on the row in the table
    /// </summary>
    /// <param name="table"><see cref="Table.CurrentTable"/></param>
    /// <param name="row">a row, where the double click event occured <see cref="Table.ClickedRow"/></param>
    public delegate void TableRowDoubleClickHandler(Table table, TableRow row);
}
