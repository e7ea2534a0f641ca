// Stand-in for the trading platform's API: a column whose header may show the auto-filter and menu buttons.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public TableColumnDefinition(string name, TableComparingType comparingType, int width, bool? showColumnHeaderAutoFilterButton, bool? showColumnHeaderMenuButton)
            : this(name, comparingType, width)
        {
            this.ShowColumnHeaderAutoFilterButton = showColumnHeaderAutoFilterButton ?? true;
            this.ShowColumnHeaderMenuButton = showColumnHeaderMenuButton ?? true;
        }

        public bool ShowColumnHeaderAutoFilterButton { get; set; } = true;

        public bool ShowColumnHeaderMenuButton { get; set; } = true;
    }
}
