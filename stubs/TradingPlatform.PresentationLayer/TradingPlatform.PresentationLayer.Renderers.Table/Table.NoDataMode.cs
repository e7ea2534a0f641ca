// Stand-in for the trading platform's API: a table that shows its no-data message whatever rows it holds.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public bool NoDataMode { get; set; }
    }
}
