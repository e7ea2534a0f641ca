// Stand-in for the trading platform's API: the handler of a table's in-place edit of a cell (the new value, the row's index).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate void TableAfterEditItemHandler(object sender, TableItem item, int columnIndex, object value, int rowIndex);
}
