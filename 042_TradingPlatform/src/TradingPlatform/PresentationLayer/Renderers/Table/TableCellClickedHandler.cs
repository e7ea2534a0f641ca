namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// the source of the delegate which is raised, when somebody had been clicked on a cell in the table
    /// </summary>
    /// <param name="table">sets the value of <see cref="Table.CurrentTable"/> prop<see cref="Table.CurrentTable"/></param>
    /// <param name="columnIndex">sets the value of <see cref="Table.ClickedColumnIndex"/> prop<see cref="Table.ClickedColumnIndex"/></param>
    /// <param name="rowIndex">sets the value of <see cref="Table.ClickedRowIndex"/> prop<see cref="Table.ClickedRowIndex"/></param>
    public delegate void TableCellClickedHandler(Table table, int columnIndex, int rowIndex);
}
