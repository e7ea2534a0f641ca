// Stand-in for the trading platform's API: the chart's drawings as drawn: each drawing's view (made by its kind), drawn
// in a window with the chart's drawing parameters; a press on the chart while a drawing tool is chosen places the new
// drawing's next point (the time of the bar under the mouse, the price at its row) and, with its points all placed,
// adds it to the chart's drawings (its placing finished); a press on a drawing selects it; a press in clone mode clones
// the selected drawing there.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolsRenderer
    {
        private readonly List<double[]> newPoints = new List<double[]>();
        private DataCacheTool newDrawing;

        /// <summary>The view of a drawing, by its kind.</summary>
        private static ToolView CreateView(DataCacheTool drawing) => drawing switch
        {
            CustomProfileDataCacheTool profile => new CustomProfileToolView(profile),
            AlertHorizontalLineDataCacheTool line => new AlertHorizontalLineToolView(line),
            _ => new ToolView(drawing),
        };

        public override bool ProcessMouseDown(ChartMouseNativeEventArgs e)
        {
            if (this.ProcessToolbarClick(e) || this.CloneMode && this.Clone(e))
                return true;
            var strategy = this.chart.NewToolStrategy;
            if (strategy.DrawingType == DrawingType.None || e.Window == null || this.chart.MainCashItemSeries == null)
                return this.Select(e);
            this.newDrawing ??= DataCacheTool.Create(strategy.DrawingType, this.chart.Instrument, strategy.Settings);
            this.newPoints.Add(this.PointAt(e));
            if (this.newPoints.Count < Math.Max(1, this.newDrawing.MinPointsCount))
                return true;
            var drawing = this.newDrawing;
            drawing.Points = this.newPoints.ToArray();
            this.newPoints.Clear();
            this.newDrawing = null;
            strategy.Finish();
            this.chart.Drawings.Add(drawing);
            this.AllTools.FirstOrDefault(v => v.dataCacheTool == drawing)?.OnFinishCreationTool();
            e.NeedRedraw = true;
            return true;
        }

        /// <summary>The drawing point under the mouse: the time of the bar under it, the price at its row.</summary>
        private double[] PointAt(ChartMouseNativeEventArgs e)
        {
            long left = 0, right = 0;
            int barIndex = (int)Math.Floor(e.Window.PointsConverter.GetBarIndexByScreenX(e.X));
            this.chart.MainCashItemSeries.GetTime(Math.Min(Math.Max(barIndex, 0), this.chart.MainCashItemSeries.Count - 1), ref left, ref right);
            return new double[] { left, e.Window.PointsConverter.GetDataY(e.Y) };
        }

        /// <summary>A press in clone mode: a copy of the selected drawing, moved so that its first point is at the press, is
        /// added to the chart's drawings, and the clone mode ends.</summary>
        private bool Clone(ChartMouseNativeEventArgs e)
        {
            var selected = this.GetSelectedToolsList().FirstOrDefault()?.dataCacheTool;
            if (selected == null || selected.Points.Length == 0 || e.Window == null || this.chart.MainCashItemSeries == null)
                return false;
            var (at, first) = (this.PointAt(e), selected.Points[0]);
            var copy = DataCacheTool.Create(selected.Type, selected.Symbol, selected.Settings);
            copy.Points = selected.Points.Select(p => new[] { p[0] + at[0] - first[0], p[1] + at[1] - first[1] }).ToArray();
            this.CloneMode = false;
            this.chart.Drawings.Add(copy);
            this.AllTools.FirstOrDefault(v => v.dataCacheTool == copy)?.OnFinishCreationTool();
            e.NeedRedraw = true;
            return true;
        }

        /// <summary>The drawing under the mouse is selected (the others no longer).</summary>
        private bool Select(ChartMouseNativeEventArgs e)
        {
            var hit = this.AllTools.LastOrDefault(v => v.Visible && v.IsSelectCheck(e.X, e.Y, e.Window?.ClientRectangle ?? Rectangle.Empty));
            foreach (var view in this.AllTools)
            {
                if (view == hit)
                    view.SelectTool();
                else
                    view.ResetSelection();
            }
            this.ShowToolbar(hit);
            return hit != null;
        }

        /// <summary>Draws the chart's drawings in the window (the chart's symbol, series and formatting handed to them).</summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var param = advParams as ChartRendererDrawingAdvancedParams ?? new ChartRendererDrawingAdvancedParams();
            param.TerceraChart ??= this.chart;
            param.MainPriceRenderer ??= new ChartMainPriceRenderer { Series = this.chart.MainCashItemSeries };
            param.Symbol ??= this.chart.Instrument;
            param.formattedValueProvider ??= this.chart.FormattedValueProvider;
            foreach (var view in this.AllTools.Where(v => v.Visible).ToList())
            {
                view.UpdateScreenPoints(window, this.chart.MainCashItemSeries);
                view.Draw(gr, window, param);
            }
            this.DrawToolbar(gr, window);
        }
    }
}
