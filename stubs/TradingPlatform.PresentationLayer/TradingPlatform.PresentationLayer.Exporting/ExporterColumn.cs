// Stand-in for the trading platform's API: one exported column (its header, whether it is shown, its value type).
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterColumn
    {
        public string Header { get; set; }
        public bool Visible { get; set; }
        public ColumnValueType ColumnValueType { get; set; }
    }
}
