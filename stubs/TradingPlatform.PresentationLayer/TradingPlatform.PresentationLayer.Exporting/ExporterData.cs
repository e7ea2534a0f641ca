// Stand-in for the trading platform's API: a table handed to an exporter (its columns, rows and the panel it came from).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterData
    {
        public List<ExporterColumn> Columns { get; set; } = new List<ExporterColumn>();

        public List<ExporterRow> Rows { get; set; } = new List<ExporterRow>();

        public string PanelName { get; set; }
    }
}
