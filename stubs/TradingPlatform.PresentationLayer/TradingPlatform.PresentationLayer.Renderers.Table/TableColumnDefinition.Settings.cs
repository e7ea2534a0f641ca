// Stand-in for the trading platform's API: a column definition's header key.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public string HeaderKey { get; set; }
    }
}
