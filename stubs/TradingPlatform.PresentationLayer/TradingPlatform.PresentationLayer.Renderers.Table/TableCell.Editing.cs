// Stand-in for the trading platform's API: whether the user may edit a cell, and how.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public bool ReadOnly { get; set; } = true;

        public TableEditingInfo QuickTableEditingInfo { get; set; }
    }
}
