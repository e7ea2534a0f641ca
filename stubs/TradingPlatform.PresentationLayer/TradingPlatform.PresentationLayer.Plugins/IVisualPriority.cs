// Stand-in for the trading platform's API: an item whose place and visibility the user can set in a priorities dialog
// (hot buttons, columns).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IVisualPriority
    {
        string Id { get; }
        string Name { get; }
        int SortIndex { get; set; }
        int RowIndex { get; set; }
        bool Visible { get; set; }
    }
}
