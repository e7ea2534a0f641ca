// Stand-in for the trading platform's API: how the user edits a cell in place (with which control).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public ControlType ControlType { get; set; }
    }
}
