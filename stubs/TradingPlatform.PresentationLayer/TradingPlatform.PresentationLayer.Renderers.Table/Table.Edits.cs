// Stand-in for the trading platform's API: a table tells its panel of an edited cell (after the edit; the value that a
// cell's editor opens with is the panel's to give: no editor opens here), and repaints when a panel recoloured its columns.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate void TableAfterEditItemHandler(object sender, TableItem item, int columnIndex, object newValue, int rowIndex);

    public delegate object TableProcessCellValueBeforeEditHandler(TableCell cell, TableRow row);

    public partial class Table
    {
        public event TableAfterEditItemHandler AfterEditItem;

        public event TableProcessCellValueBeforeEditHandler ProcessCellValueBeforeEdit;

        private void OnAfterEditItem(TableRow row, int columnIndex, object value)
        {
            int rowIndex;
            lock (this.rows)
                rowIndex = this.rows.IndexOf(row);
            this.AfterEditItem?.Invoke(this, row.item, columnIndex, value, rowIndex);
        }

        public void ColorColumns() => this.Redraw();
    }
}
