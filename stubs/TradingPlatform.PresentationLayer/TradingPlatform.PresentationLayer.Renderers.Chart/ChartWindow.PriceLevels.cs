// Stand-in for the trading platform's API: where a window stands in its chart (the stand-in chart has one window).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        public Rectangle Rectangle => this.ClientRectangle;
    }
}
