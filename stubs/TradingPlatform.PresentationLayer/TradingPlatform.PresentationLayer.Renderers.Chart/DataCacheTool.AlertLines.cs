// Stand-in for the trading platform's API: a drawing made by its kind (an alert line for the horizontal alert line kind,
// else a plain drawing of that kind), and the view that draws it.
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DataCacheTool : IDrawing
    {
        public static DataCacheTool Create(DrawingType type) =>
            type == DrawingType.HorizontalLineAlert ? new AlertHorizontalLineDataCacheTool() : new DataCacheTool { Type = type };

        public virtual ToolView CreateToolView() => new ToolView(this);
    }
}
