// Stand-in for the trading platform's API: the chart's mouse: a press, a move and a release over its control are told to its
// listeners (a release is a click) and handed to the renderers of its main window, the top one first, until one takes
// it (its drawings place a new drawing's points or select one, its trading tools drag an order's plate or line), and a
// release is then handed to them as a click (its trading tools' quick order); a renderer that asks for a redraw gets one.
using System;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public event Action<object, ChartMouseNativeEventArgs> MouseDown;

        public event Action<object, ChartMouseNativeEventArgs> MouseMove;

        public event Action<object, ChartMouseNativeEventArgs> MouseClick;

        /// <summary>The mouse over the chart's control is the chart's, at that place of its main window.</summary>
        private void HookMouse(TradingPlatform.PresentationLayer.Plugins.IRenderingNativeControl control)
        {
            ChartMouseNativeEventArgs At(TradingPlatform.BusinessLayer.Native.NativeMouseEventArgs e) => new ChartMouseNativeEventArgs { Location = e.Location, Button = e.Button, Window = this.MainWindow };
            control.MouseDownNative += e => this.ProcessMouseDown(At(e));
            control.MouseMoveNative += e => this.ProcessMouseMove(At(e));
            control.MouseUpNative += e => this.ProcessMouseUp(At(e));
        }

        public void ProcessMouseDown(ChartMouseNativeEventArgs e)
        {
            this.MouseDown?.Invoke(this, e);
            this.HandToRenderers(e, r => r.ProcessMouseDown(e));
        }

        public void ProcessMouseMove(ChartMouseNativeEventArgs e)
        {
            this.lastMouseMoveArgs = e;
            this.MouseMove?.Invoke(this, e);
            this.HandToRenderers(e, r => r.ProcessMouseMove(e));
        }

        public void ProcessMouseUp(ChartMouseNativeEventArgs e)
        {
            this.MouseClick?.Invoke(this, e);
            this.HandToRenderers(e, r => r.ProcessMouseUp(e));
            this.HandToRenderers(e, r => r.ProcessMouseClick(e));
        }

        private void HandToRenderers(ChartMouseNativeEventArgs e, Func<ChartBaseRenderer, bool> process)
        {
            foreach (var renderer in Enumerable.Reverse(this.MainWindow.Renderers))
                if (renderer != null && process(renderer))
                    break;
            if (e.NeedRedraw)
                this.RedrawBuffer();
        }
    }
}
