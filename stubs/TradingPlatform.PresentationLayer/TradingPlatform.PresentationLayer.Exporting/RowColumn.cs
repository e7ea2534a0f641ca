// Stand-in for the trading platform's API: an exported column whose cells a collector reads by its key (a price type,
// a line index); a read-only column isn't edited in the export's preview; its visual name is the one shown in lists.
namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class RowColumn : ExporterColumn
    {
        public bool ReadOnly { get; set; }

        public object ValueKey { get; set; }

        public string FormattedVisualName { get; set; }
    }
}
