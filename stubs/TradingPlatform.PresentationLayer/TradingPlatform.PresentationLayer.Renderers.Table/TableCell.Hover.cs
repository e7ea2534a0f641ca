// Stand-in for the trading platform's API: a cell's tooltip, whether its text fits its rectangle (set when it is
// drawn), and how the user edits it in place.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCell
    {
        public string ToolTip { get; set; }

        public bool ValueFittedInRectangle { get; set; } = true;

        public bool ReadOnly { get; set; } = true;

        public TableEditingInfo QuickTableEditingInfo { get; set; }
    }
}
