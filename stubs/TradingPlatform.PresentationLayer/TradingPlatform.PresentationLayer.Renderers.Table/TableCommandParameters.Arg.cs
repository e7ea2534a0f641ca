// Stand-in for the trading platform's API: a table command's table, row and the item it is run for (the one given, else
// the item of the row whose button ran the command).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCommandParameters
    {
        private object arg;

        public TableCommandParameters()
        {
        }

        public TableCommandParameters(Table table, TableRow row, object arg)
        {
            this.Table = table;
            this.Row = row;
            this.arg = arg;
        }

        public Table Table { get; set; }

        public object Arg
        {
            get => this.arg ?? this.Row?.item?.DataObject;
            set => this.arg = value;
        }
    }
}
