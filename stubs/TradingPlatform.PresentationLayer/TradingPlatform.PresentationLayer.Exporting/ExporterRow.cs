// Stand-in for the trading platform's API: one exported row.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ExporterRow
    {
        public List<ExporterCell> Cells { get; } = new List<ExporterCell>();
    }
}
