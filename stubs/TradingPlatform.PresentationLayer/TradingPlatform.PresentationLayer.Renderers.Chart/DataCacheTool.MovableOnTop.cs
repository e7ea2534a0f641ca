// Stand-in for the trading platform's API: a drawing kept above all charts (in the global cache) rather than with one.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public bool IsMovableOnTop { get; set; }
    }
}
