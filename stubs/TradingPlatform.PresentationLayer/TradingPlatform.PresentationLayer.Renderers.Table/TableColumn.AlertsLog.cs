// Stand-in for the trading platform's API: a column's filtering switch, cell alignment, text colour and the extra
// settings (e.g. a time format) its header menu offers.
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public bool AllowFiltering { get; set; } = true;

        public DataGridViewContentAlignment ContentAlignment { get; set; }

        public Color ForeColor { get; set; }

        public ICustomizable AdditionalSettings { get; set; }
    }
}
