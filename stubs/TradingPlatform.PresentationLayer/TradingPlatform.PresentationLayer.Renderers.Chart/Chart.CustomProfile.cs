// Stand-in for the trading platform's API: the chart's mouse: a press, a move and a release over it are told to its
// listeners (a release is a click) and handed to its drawings (placing a new drawing's points, selecting one).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public event Action<object, ChartMouseNativeEventArgs> MouseDown;

        public event Action<object, ChartMouseNativeEventArgs> MouseMove;

        public event Action<object, ChartMouseNativeEventArgs> MouseClick;

        public void ProcessMouseDown(ChartMouseNativeEventArgs e)
        {
            this.MouseDown?.Invoke(this, e);
            this.ToolsRenderer.ProcessMouseDown(e);
        }

        public void ProcessMouseMove(ChartMouseNativeEventArgs e)
        {
            this.lastMouseMoveArgs = e;
            this.MouseMove?.Invoke(this, e);
        }

        public void ProcessMouseUp(ChartMouseNativeEventArgs e) => this.MouseClick?.Invoke(this, e);
    }
}
