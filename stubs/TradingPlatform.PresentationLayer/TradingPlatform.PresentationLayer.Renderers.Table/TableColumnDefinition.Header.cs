// Stand-in for the trading platform's API: a column named by its header alone (sorted as text, the default width).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string header)
            : this(header, TableComparingType.String)
        {
        }
    }
}
