// Stand-in for the trading platform's API: the definition of one of an item's columns (an item may describe a column
// from its own data).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableItem
    {
        public virtual TableColumnDefinition GetColumnDefinition(int columnIndex) => this.ColumnsDefinition[columnIndex];
    }
}
