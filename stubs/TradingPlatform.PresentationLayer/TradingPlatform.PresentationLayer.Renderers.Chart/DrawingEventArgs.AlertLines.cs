// Stand-in for the trading platform's API: a drawing added or removed, told by the drawing it is.
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DrawingEventArgs
    {
        public DrawingEventArgs(IDrawing drawing)
            : this((DataCacheTool)drawing)
        {
        }
    }
}
