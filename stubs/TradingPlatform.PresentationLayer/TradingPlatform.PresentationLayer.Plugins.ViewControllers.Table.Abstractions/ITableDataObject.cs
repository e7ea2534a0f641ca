// Stand-in for the trading platform's API: an object that an html table view controller shows as a row or a column.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions
{
    public partial interface ITableDataObject
    {
    }
}
