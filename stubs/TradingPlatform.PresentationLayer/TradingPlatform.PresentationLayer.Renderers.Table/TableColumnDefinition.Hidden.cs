// Stand-in for the trading platform's API: a column that the table has but never shows, nor offers in its header menu.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public bool Hidden { get; set; }
    }
}
