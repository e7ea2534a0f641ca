// Stand-in for the trading platform's API: how a column colours its values.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumn
    {
        public ColouringModes ColouringMode { get; set; }
    }
}
