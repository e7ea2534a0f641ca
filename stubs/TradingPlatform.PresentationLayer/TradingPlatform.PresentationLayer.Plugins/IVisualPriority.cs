// Stand-in for the trading platform's API: an item whose order, row and visibility the platform's priority editor sets.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IVisualPriority
    {
        bool Visible { get; set; }

        string Id { get; }

        int SortIndex { get; set; }

        int RowIndex { get; set; }
    }
}
