// Stand-in for the trading platform's API: a row that groups the rows below it (by a column's value).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableGroupRow : TableRow
    {
        public TableGroupRow(string groupValue)
            : base(null)
        {
            this.GroupValue = groupValue;
        }

        public string GroupValue { get; }
        public bool Collapsed { get; set; }

        public override string ToString() => this.GroupValue;
    }
}
