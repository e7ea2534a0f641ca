// Stand-in for the trading platform's API: what a table cell's button command gets: the row and column pressed.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCommandParameters
    {
        public TableRow Row { get; set; }

        public int ColumnIndex { get; set; }
    }
}
