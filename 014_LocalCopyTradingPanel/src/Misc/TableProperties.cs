namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The symbols mapping view's names of its table's items and of the view model's rows that fill them: the table's
    /// properties give their own names, the rows are the view model's maps and followers' maps (their [Bindable] names).
    /// </summary>
    internal static class TableProperties
    {
        public const string Items = nameof(Items);
        public const string ChildItems = nameof(ChildItems);
        public const string Rows = "maps";
        public const string CollapsedRows = "dependencyMaps";
    }
}
