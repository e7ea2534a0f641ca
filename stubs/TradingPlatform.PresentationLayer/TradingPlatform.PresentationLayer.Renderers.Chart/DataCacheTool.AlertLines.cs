// Stand-in for the trading platform's API: a drawing is what the drawings storage keeps, and is made by its kind alone
// (no symbol or settings yet: the maker sets them).
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool : IDrawing
    {
        public static DataCacheTool Create(DrawingType type) => Create(type, null, null);
    }
}
