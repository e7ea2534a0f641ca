// Stand-in for the trading platform's API: a column definition given by its text, comparing type, width, visibility and
// whether the user may minimize it.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string columnText, TableComparingType tableComparingType, int tableColumnWidth, bool tableVisibleColumnWidth, bool? minimizable)
            : this(columnText, tableComparingType, tableColumnWidth, tableVisibleColumnWidth) => this.Minimizable = minimizable ?? true;

        public bool Minimizable { get; set; } = true;
    }
}
