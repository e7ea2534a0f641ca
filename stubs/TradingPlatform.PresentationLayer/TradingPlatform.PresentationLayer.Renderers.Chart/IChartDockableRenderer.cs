// Stand-in for the trading platform's API: a chart renderer docked to a side of a chart window, with its size and the
// rectangle the chart gives it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial interface IChartDockableRenderer
    {
        DockStyle Docking { get; set; }

        Size Size { get; set; }

        Rectangle Rectangle { get; set; }
    }
}
