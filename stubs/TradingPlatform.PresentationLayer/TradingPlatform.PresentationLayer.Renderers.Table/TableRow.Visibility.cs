// Stand-in for the trading platform's API: whether a row may be selected, and whether it is hidden by its collapsed group
// or by the table's search.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        public bool Selectable { get; set; } = true;

        public bool VisibleByGrouping { get; set; } = true;

        public bool VisibleBySearching { get; set; } = true;
    }
}
