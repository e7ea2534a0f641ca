// Stand-in for the trading platform's API: a chart's windows and its time scale laid out: the scale (held among the
// renderers it was made with) takes its preferred height under the main window, across its width; a set of windows that
// the host hasn't sized is the window and the scale under it.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindowsContainer
    {
        public override IList<ChartWindow> Windows => this.chart.Windows;

        public ChartTimeScaleRenderer TimeScaleRenderer => this.Renderers.OfType<ChartTimeScaleRenderer>().FirstOrDefault();

        private void LayoutTimeScale(ChartWindow window)
        {
            window.WindowsContainer = this;
            var timeScale = this.TimeScaleRenderer;
            if (timeScale == null)
                return;
            timeScale.Rectangle = new Rectangle(window.ClientRectangle.Left, window.ClientRectangle.Bottom, window.ClientRectangle.Width, timeScale.GetPreferredHeight());
            if (this.Rectangle.IsEmpty)
                this.Rectangle = Rectangle.Union(window.ClientRectangle, timeScale.Rectangle);
        }
    }
}
