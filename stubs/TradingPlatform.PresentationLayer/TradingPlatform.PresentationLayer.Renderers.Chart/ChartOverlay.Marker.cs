// Stand-in for the trading platform's API: the brush of an overlay's marker (its colour in lists).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartOverlay
    {
        public SolidBrush MarkerBrush { get; set; } = new SolidBrush(Color.Orange);
    }
}
