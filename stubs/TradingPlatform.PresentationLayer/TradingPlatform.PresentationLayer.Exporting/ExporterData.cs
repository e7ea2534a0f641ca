// Stand-in for the trading platform's API: the data that a panel hands to the platform's export (columns and rows).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterData
    {
        public string PanelName { get; set; }
        public List<ExporterColumn> Columns { get; } = new List<ExporterColumn>();
        public List<ExporterRow> Rows { get; } = new List<ExporterRow>();
    }
}
