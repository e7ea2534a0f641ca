namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    /// <summary>
    /// The source of the delegate which is raised, when somebody had been changed the column in the table
    /// </summary>
    /// <param name="table">An instance of the Table, which had been changed</param>
    /// <param name="index">An index of the column in the table, which had been changed</param>
    public delegate void TableColumnChangedHandler(Table table, int index);
}
