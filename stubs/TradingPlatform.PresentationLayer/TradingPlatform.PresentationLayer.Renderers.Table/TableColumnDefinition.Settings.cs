// Stand-in for the trading platform's API: a column definition's header key and whether the user may show it.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableColumnDefinition
    {
        public string HeaderKey { get; set; }

        public bool Hidden { get; set; }
    }
}
