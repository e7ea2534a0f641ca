// Stand-in for the trading platform's API: a column that a panel adds to a table beside its items' columns, which gives
// each row's cell itself (the table asks it whenever the row is filled or updated).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnCustom : TableColumn
    {
        public TableColumnCustom(Table table)
            : base(table.columns.Count, new TableColumnDefinition(string.Empty))
        {
            this.QuickTable = table;
        }

        /// <summary>The table the column is made for.</summary>
        public Table QuickTable { get; }

        public TableColumnDefinition ColumnDefinition
        {
            get => this.Definition;
            set => this.Definition = value;
        }

        /// <summary>The row's cell in this column: its value and text.</summary>
        public virtual (object, string) GetCellValue(TableRow row, bool RequireFormattedValue = true, int offset = 0) => (null, null);
    }
}
