// Stand-in for the trading platform's API: an exported chart column whose cells a collector reads by its key (a price
// type, a line index); a read-only column isn't edited in the export's preview.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class RowColumn : ChartExporterColumn
    {
        public bool ReadOnly { get; set; }

        public object ValueKey { get; set; }
    }
}
