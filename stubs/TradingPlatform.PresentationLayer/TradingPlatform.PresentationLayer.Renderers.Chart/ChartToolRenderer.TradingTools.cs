// Stand-in for the trading platform's API: the base of the chart's tool renderers: its tool views, the one under the
// mouse (hover), the ones being dragged with the mouse, and their drawing in a chart window.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartToolRenderer : ChartBaseRenderer
    {
        protected List<ToolView> tools = new List<ToolView>();

        protected ChartToolRenderer(long id, Chart chart, object owner, ChartNewToolRenderer newToolRenderer, IModifierKeys modifierKeys)
        {
            this.Chart = chart;
            this.NewToolRenderer = newToolRenderer;
            this.ModifierKeys = modifierKeys;
        }

        public Chart Chart { get; }

        public ChartNewToolRenderer NewToolRenderer { get; }

        public IModifierKeys ModifierKeys { get; }

        public IReadOnlyList<ToolView> Tools => this.tools;

        public virtual Symbol CurrentSymbol { get; set; }

        public bool UseAntialiasForDrawing { get; set; }

        /// <summary>The tool under the mouse (set as the mouse moves or is pressed).</summary>
        public ToolView HoverTool { get; protected set; }

        /// <summary>The tools being dragged with the mouse (from a press on a tool to the release).</summary>
        public List<ToolView> MovingTools { get; } = new List<ToolView>();

        /// <summary>The tool highlighted from outside the chart (none unless set).</summary>
        public ToolView HightlightedTool { get; set; }

        public virtual bool AllowTrackCursor => true;

        public virtual void RepopulateTools()
        {
        }

        public virtual bool SkipTool(ToolView tool, bool ignoreTimeFrameCheck = false, IChartWindow window = null) => !tool.Visible;

        protected virtual void ProcessSelectionList(int x, int y, Rectangle screenRectangle)
        {
        }

        protected virtual void Subscribe()
        {
        }

        protected virtual void Unsubscribe()
        {
        }

        public virtual void ApplyNewSnapMode(bool useSnap)
        {
        }

        public virtual bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            min = double.MaxValue;
            max = double.MinValue;
            return false;
        }

        internal virtual NativeCursors GetCursorToDisplayOBM(ChartMouseNativeEventArgs args) => NativeCursors.None;

        internal virtual string GetLabelToDisplayOBM(ChartMouseNativeEventArgs args) => null;

        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null) =>
            this.DrawAllTools(gr, window, advParams as ChartRendererDrawingAdvancedParams);

        protected virtual void DrawAllTools(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            foreach (var tool in this.tools.ToArray())
            {
                if (this.SkipTool(tool))
                    continue;
                tool.UpdateScreenPoints(window, this.Chart.MainCashItemSeries);
                tool.Draw(gr, window, param);
            }
        }

        /// <summary>Finds the tool under the point (the last drawn first) and makes it the hover tool.</summary>
        protected void ProcessHoverTool(ChartMouseNativeEventArgs e, int x, int y)
        {
            this.HoverTool = null;
            for (int i = this.tools.Count - 1; i >= 0; i--)
            {
                var tool = this.tools[i];
                if (!this.SkipTool(tool) && tool.IsHit(new Point(x, y), e.Window))
                {
                    this.HoverTool = tool;
                    break;
                }
            }
        }

        /// <summary>A press on a tool that can be moved starts dragging it; on another tool it is that tool's click.</summary>
        public override bool ProcessMouseDown(ChartMouseNativeEventArgs e)
        {
            this.ProcessHoverTool(e, e.Location.X, e.Location.Y);
            if (this.HoverTool == null)
                return false;
            if (!this.HoverTool.AllowMove)
                return this.HoverTool.ProcessClick(e);
            this.MovingTools.Add(this.HoverTool);
            this.HoverTool.StartMove(e);
            e.NeedRedraw = true;
            return true;
        }

        /// <summary>The dragged tools follow the mouse; otherwise the tool under it becomes the hover tool.</summary>
        public override bool ProcessMouseMove(ChartMouseNativeEventArgs e)
        {
            if (this.MovingTools.Count == 0)
            {
                this.ProcessHoverTool(e, e.Location.X, e.Location.Y);
                return false;
            }
            foreach (var tool in this.MovingTools)
                tool.Move(e);
            e.NeedRedraw = true;
            return true;
        }

        /// <summary>The release ends the drag: each dragged tool applies where it was dropped.</summary>
        public override bool ProcessMouseUp(ChartMouseNativeEventArgs e)
        {
            if (this.MovingTools.Count == 0)
                return false;
            foreach (var tool in this.MovingTools.ToArray())
                tool.FinishMove(e);
            this.MovingTools.Clear();
            e.NeedRedraw = true;
            return true;
        }
    }
}
