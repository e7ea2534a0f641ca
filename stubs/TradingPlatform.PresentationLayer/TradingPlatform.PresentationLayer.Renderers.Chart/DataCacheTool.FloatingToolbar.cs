// Stand-in for the trading platform's API: whether the drawing may be cloned (its toolbar's clone button shown).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool
    {
        public bool IsCloneAllowed { get; set; } = true;
    }
}
