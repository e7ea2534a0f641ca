// Stand-in for the trading platform's API: a pen of a line style (the chart's).
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class Utils
    {
        public static Pen ProcessPen(Color color, int width, LineStyle style) => TradingPlatform.PresentationLayer.Renderers.Chart.Utils.ProcessPen(color, width, style);
    }
}
