// Stand-in for the trading platform's API: how a column's values compare, under the name that the grid's code uses.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableComparingType ColumnType
        {
            get => this.ComparingType;
            set => this.ComparingType = value;
        }
    }
}
