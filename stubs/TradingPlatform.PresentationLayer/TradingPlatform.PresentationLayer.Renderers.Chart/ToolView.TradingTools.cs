// Stand-in for the trading platform's API: what a tool view offers its renderer: drawing in a window, the mouse over it
// (hit test, hover), dragging it (start, move, drop), its selection and mouse states, and its release.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolView
    {
        /// <summary>The tool's mouse state: 쑽쓰 while it is being dragged.</summary>
        public ToolViewMouseState 쓐쒻 { get; } = new ToolViewMouseState();

        /// <summary>Its points' screen places (x, y), as last drawn.</summary>
        public int[][] screenPoints = { new int[2] };

        /// <summary>The tool's selection.</summary>
        public ToolViewSelection 쓐쓜 { get; } = new ToolViewSelection();

        public virtual bool AllowMove => false;

        public virtual void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
        }

        public virtual bool IsHit(Point point, ChartWindow window) => false;

        /// <summary>Takes its points' screen places in the window.</summary>
        public virtual void UpdateScreenPoints(ChartWindow window, ChartCashItemSeries series)
        {
        }

        public virtual void HandleMouseMove(ChartMouseNativeEventArgs e)
        {
        }

        /// <summary>A press on the tool (one that can't be moved); true when it handled it.</summary>
        public virtual bool ProcessClick(ChartMouseNativeEventArgs e) => false;

        public virtual void StartMove(ChartMouseNativeEventArgs e) => this.쓐쒻.쑽쓰 = true;

        public virtual void Move(ChartMouseNativeEventArgs e)
        {
        }

        public virtual void FinishMove(ChartMouseNativeEventArgs e) => this.쓐쒻.쑽쓰 = false;

        public virtual void Dispose()
        {
        }
    }
}
