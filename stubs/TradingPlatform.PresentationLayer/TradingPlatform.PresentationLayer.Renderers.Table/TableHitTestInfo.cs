// Stand-in for the trading platform's API: what lies under a point of the table: the zone, the row and the column
// (-1 where none), and whether the row is a group's row.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableHitTestInfo
    {
        public TableZone Zone { get; set; }

        public int RowIndex { get; set; } = -1;

        public int ColumnIndex { get; set; } = -1;

        public bool GroupedRow { get; set; }
    }
}
