// Stand-in for the trading platform's API: the chart's drawing helpers: a pen given the dash pattern of a line style.
using System.Drawing;
using System.Drawing.Drawing2D;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class Utils
    {
        public static Pen ProcessPen(Color color, int width, LineStyle style) => ProcessPen(new Pen(color, width), style);

        public static Pen ProcessPen(Pen pen, LineStyle style)
        {
            switch (style)
            {
                case LineStyle.Dash:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case LineStyle.DashSpace:
                    pen.DashPattern = new[] { 2f, 4f };
                    break;
                default:
                    pen.DashStyle = DashStyle.Solid;
                    break;
            }
            return pen;
        }
    }
}
