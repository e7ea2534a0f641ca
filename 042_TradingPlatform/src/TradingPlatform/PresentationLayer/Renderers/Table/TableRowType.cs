namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// The type of rows, which could be returted by the parametrized methods of the Table class
    /// </summary>
    /// <remarks>
    /// The type of the row defines a number of rows, which are tried to be getted by using the standart accessors.
    /// For example, if you want to get the number of the all rows in the table, you can use the getter of the call <see cref="Table.RowCount"/> directly.
    /// If you want to filter the number of rows in the table, firstly you should filter the collection of rows, using the special filtering data.
    /// So, by using getter of the call <see cref="Table.RowCount"/> you, actually, get the number of ALL rows (without filtering by default)
    /// To get the number of the rows depending on the row filter type, you should use the general behavior for this property - 
    /// It is the TableParamertizedRowCount(TableRowType.VisibleByFilter)
    /// </remarks>
    public enum TableRowType
    {
        /// <summary>
        /// the only visible rows in the table<see cref="TableItem.Visible"/>
        /// </summary>
        Visible,

        /// <summary>
        /// The rows wich are not only visible, but also are displayed int the cuurent screen for the current vertical scroll position
        /// This value is useful to get the particualar value, which is usually used for the displaying the values in the table.
        /// </summary>
        Displayed,

        /// <summary>
        /// The rows wich are not only visible, but also are displayed int the cuurent screen for the current vertical scroll position
        /// This value is usefull when you're processing the full list of rows in the collection, which are visible.
        /// </summary>
        VisibleByFilter,

        /// <summary>
        /// CountFiltered has no summary, unlike the members above it.
        /// </summary>
        CountFiltered
    }
}
