// Stand-in for the trading platform's API: what an html table view controller shows in the cell of a row and a column
// (a text, or a view controller's data; a null column is the column of the rows' titles).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions
{
    public partial interface ITableCellDataProvider
    {
        object GetCellData(ITableDataObject rowDataObject, ITableDataObject columnDataObject);
    }
}
