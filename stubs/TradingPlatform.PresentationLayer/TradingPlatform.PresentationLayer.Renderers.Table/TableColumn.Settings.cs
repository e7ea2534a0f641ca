// Stand-in for the trading platform's API: what a panel sets on a column it lays out itself: its header's key, shown or
// not, its total and how it sorts.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public string HeaderKey { get; set; }

        public bool Visible
        {
            get => this.visible;
            set => this.visible = value;
        }

        public bool ShowTotal { get; set; }

        public AdvancedDataGridViewTextBoxColumnSortRule SortRule { get; set; }
    }
}
