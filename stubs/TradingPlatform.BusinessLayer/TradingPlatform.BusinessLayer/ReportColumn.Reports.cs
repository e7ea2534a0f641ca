// Stand-in for the trading platform's API: how the reports panel reads a report column: its header, value type and the
// colours its values take.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportColumn
    {
        public string Header => this.Name;

        public ComparingType ValueType => this.Type;

        public ColoringModes ColoringModes { get; set; }

        public Color UpForeColor { get; set; }

        public Color DownForeColor { get; set; }
    }
}
