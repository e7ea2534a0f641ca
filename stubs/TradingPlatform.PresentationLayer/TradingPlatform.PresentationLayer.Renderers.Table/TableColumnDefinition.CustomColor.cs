// Stand-in for the trading platform's API: whether the user may give a column's cells their own colour.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public bool IsCustomColorAllowed { get; set; } = true;
    }
}
