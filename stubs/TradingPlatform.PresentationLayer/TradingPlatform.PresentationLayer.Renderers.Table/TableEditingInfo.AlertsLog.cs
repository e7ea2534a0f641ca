// Stand-in for the trading platform's API: the colour role of a cell's button.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public TableEditingInfoButtonColor ButtonColor { get; set; }
    }
}
