// Stand-in for the trading platform's API: the chart's overlays drawn over the DOM surface: each shown overlay's price
// (its latest bar's close at or before each shown snapshot's time) as a line in its marker's colour.
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public class DomSurfaceOverlaysRenderer : ChartBaseRenderer
    {
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            var chart = (advParams as ChartRendererDrawingAdvancedParams)?.TerceraChart;
            var screenData = chart?.MainCashItemSeries?.ChartScreenData;
            if (!this.Visible || screenData == null)
                return;
            int barSize = Math.Max(1, (int)window.XScale);
            foreach (var overlay in chart.Overlays)
            {
                var history = overlay.HistoricalData;
                if (!overlay.Visible || history == null || history.Count == 0)
                    continue;
                var points = new List<PointF>();
                for (int i = 0; i < screenData.Count; i++)
                {
                    var bar = history.FindLast(h => h.TicksLeft <= screenData[i].Time);
                    if (bar != null)
                        points.Add(new PointF(window.ClientRectangle.Right - barSize * (screenData.Count - i) + barSize / 2f, (float)window.PointsConverter.GetScreenY(bar[PriceType.Close])));
                }
                using var pen = new Pen(overlay.MarkerBrush.Color);
                if (points.Count > 1)
                    gr.DrawLines(pen, points.ToArray());
            }
        }
    }
}
