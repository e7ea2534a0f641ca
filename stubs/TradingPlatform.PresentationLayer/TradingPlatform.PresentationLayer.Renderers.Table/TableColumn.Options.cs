// Stand-in for the trading platform's API: a column that the user added (none here: the columns come from the item's
// definitions) and a column whose width the panel keeps fixed.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public bool IsCustom { get; set; }

        public bool FixedWidth { get; set; }
    }
}
