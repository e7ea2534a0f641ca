// Stand-in for the trading platform's API: whether a cell's control is drawn, and whether it answers the user.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public bool IsDisabled { get; set; }

        public bool IsDrawControl { get; set; } = true;
    }
}
