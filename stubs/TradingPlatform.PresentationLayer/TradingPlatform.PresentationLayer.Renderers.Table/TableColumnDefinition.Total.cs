// Stand-in for the trading platform's API: whether the table's totals row sums a column.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public bool ShowTotal { get; set; }
    }
}
