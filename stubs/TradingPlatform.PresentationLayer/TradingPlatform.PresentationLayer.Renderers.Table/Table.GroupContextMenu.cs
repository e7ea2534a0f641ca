// Stand-in for the trading platform's API: whether a table offers its context menu on group rows.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public bool AllowGroupContextMenu { get; set; } = true;
    }
}
