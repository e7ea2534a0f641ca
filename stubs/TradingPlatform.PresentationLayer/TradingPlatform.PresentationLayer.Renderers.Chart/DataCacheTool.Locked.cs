// Stand-in for the trading platform's API: a drawing locked against editing (not copied with the unlocked ones).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public bool Locked { get; set; }
    }
}
