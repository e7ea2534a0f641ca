// Stand-in for the trading platform's API: a table command's table, row and the item it is run for.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCommandParameters
    {
        public TableCommandParameters()
        {
        }

        public TableCommandParameters(Table table, TableRow row, object arg)
        {
            this.Table = table;
            this.Row = row;
            this.Arg = arg;
        }

        public Table Table { get; set; }

        public object Arg { get; set; }
    }
}
