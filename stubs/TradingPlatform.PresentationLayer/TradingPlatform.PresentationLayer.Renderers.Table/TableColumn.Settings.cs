// Stand-in for the trading platform's API: what a panel sets on a column it lays out itself: its header's key and how it
// sorts.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public string HeaderKey { get; set; }

        public AdvancedDataGridViewTextBoxColumnSortRule SortRule { get; set; }
    }
}
