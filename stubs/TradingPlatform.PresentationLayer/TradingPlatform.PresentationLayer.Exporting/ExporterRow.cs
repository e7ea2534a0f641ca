// Stand-in for the trading platform's API: a row of an exported table, one cell per column.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterRow
    {
        public List<ExporterCell> Cells { get; set; } = new List<ExporterCell>();
    }
}
