// Stand-in for the trading platform's API: the chart's drawing tools drawn in the window (each shown view draws itself).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolsRenderer
    {
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            foreach (var view in this.AllTools)
                if (view.Visible)
                    view.Draw(gr, window, advParams as ChartRendererDrawingAdvancedParams);
        }
    }
}
