// Stand-in for the trading platform's API: whether the user may group the table's rows by a column, and the column
// header's tooltip.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string name, TableComparingType comparingType, int width, bool visible, bool allowGrouping)
            : this(name, comparingType, width, visible)
        {
            this.AllowGrouping = allowGrouping;
        }

        public bool AllowGrouping { get; set; }

        public string HeaderToolTip { get; set; }
    }
}
