// Stand-in for the trading platform's API: the value that a cell's editor opens with is the panel's to give (no editor
// opens here).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate object TableProcessCellValueBeforeEditHandler(TableCell cell, TableRow row);

    public partial class Table
    {
        public event TableProcessCellValueBeforeEditHandler ProcessCellValueBeforeEdit;
    }
}
