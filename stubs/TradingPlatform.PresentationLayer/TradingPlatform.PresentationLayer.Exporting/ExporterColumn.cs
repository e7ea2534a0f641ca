// Stand-in for the trading platform's API: a column of an exported table (its header, whether it is exported, what it
// holds).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterColumn
    {
        public string Header { get; set; }

        public bool Visible { get; set; } = true;

        public ColumnValueType ColumnValueType { get; set; }
    }
}
