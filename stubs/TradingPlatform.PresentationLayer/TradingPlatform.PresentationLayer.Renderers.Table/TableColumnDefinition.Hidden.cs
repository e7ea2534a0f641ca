// Stand-in for the trading platform's API: a column that a row type hides (its column is made hidden).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public bool Hidden { get; set; }
    }
}
