// Stand-in for the trading platform's API: a chart's windows made with its time scale: the renderers it draws beside
// its windows and the rectangle it fills (the main window takes its width when it is set).
using System.Collections.Generic;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindowsContainer
    {
        public Rectangle Rectangle;

        public ChartWindowsContainer(Chart chart, ChartTimeScaleRenderer newTimeScaleRenderer)
            : this(chart)
        {
            this.Renderers.Add(newTimeScaleRenderer);
        }

        public List<ChartBaseRenderer> Renderers { get; } = new List<ChartBaseRenderer>();
    }
}
