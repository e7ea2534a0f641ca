/*
 * Draws the VWAP items held by a VwapHistoryManager onto a chart with GDI+ and reports the price
 * range it drew. DrawIndicatopItems picks the items inside the visible time span, draws segment by
 * segment within each range, labels the last item, then hands its coordinate mappers to
 * DrawForwardExtensions. Both passes map prices through the same Y helper, so every drawn price,
 * forward lines included, widens MinRendererValue and MaxRendererValue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

namespace ClientPlatformPluginsUiElements.Renderers.Chart.VolumeAnalysis
{
    /// <summary>
    /// Draws a VWAP renderer's items over the chart's bars: the VWAP line of each range (in its colour, or by each item's
    /// direction), the enabled standard deviation bands around it (filled when asked), the permissible deviation bands,
    /// the labels at the last item, and the forward extensions of the last ranges; keeps the lowest and highest price
    /// drawn for the chart's auto-scale.
    /// </summary>
    internal class VwapIndicatorDrawHelper : IDisposable
    {
        private readonly VwapRendererSettings settings;
        private VwapForwardExtensionsCalculator forwardExtensions;

        public VwapIndicatorDrawHelper(VwapRendererSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Reset at each draw; when nothing is drawn they stay at MaxValue and MinValue, so a
        /// minimum above the maximum marks an empty draw.
        /// </summary>
        public double MinRendererValue { get; private set; } = double.MaxValue;

        public double MaxRendererValue { get; private set; } = double.MinValue;

        public void SetForwardExtensionProvider(VwapForwardExtensionsCalculator provider) => this.forwardExtensions = provider;

        public void DrawIndicatopItems(Graphics gr, ChartWindow window, DateTime drawStart, DateTime drawEnd, VwapHistoryManager historyManager,
            ChartSeriesDataConverter converter, int barsWidth, Point offset, ISessionsContainer sessions)
        {
            this.MinRendererValue = double.MaxValue;
            this.MaxRendererValue = double.MinValue;
            var history = historyManager.HistoricalData;
            if (history == null)
                return;

            // Half a bar's width is added so that points sit at the middle of a bar, and then the
            // panel offset is added.
            float X(long ticks) => (float)window.PointsConverter.GetScreenX(ticks, null) + barsWidth / 2f + offset.X;
            float Y(double price)
            {
                // The range records the price before the converter runs, so it is in price units
                // rather than in the converted scale.
                this.MinRendererValue = Math.Min(this.MinRendererValue, price);
                this.MaxRendererValue = Math.Max(this.MaxRendererValue, price);
                return (float)window.PointsConverter.GetScreenY(converter != null ? converter.Calculate(price) : price) + offset.Y;
            }

            var items = new List<IVwapHistoryItem>();
            for (int i = 0; i < history.Count; i++)
            {
                // Both ends of the span are inclusive, and items that are not VWAP items are
                // skipped.
                if (history[i, SeekOriginHistory.Begin] is IVwapHistoryItem item && item.TimeLeft >= drawStart && item.TimeLeft <= drawEnd)
                    items.Add(item);
            }
            // With standard deviation hidden an empty list is used, so the band loop and the band
            // labels do nothing.
            var deviations = this.settings.ShowStandardDeviation ? this.settings.EnabledDeviations : new List<VwapStdBand>();

            for (int i = 1; i < items.Count; i++)
            {
                var previous = items[i - 1];
                var current = items[i];
                // Segments join only items of one range: for ranges 0, 0, 1 one segment is drawn,
                // and a range with a single visible item draws no line.
                if (previous.RangeIndex != current.RangeIndex)
                    continue;
                float x1 = X(previous.TicksLeft), x2 = X(current.TicksLeft);
                foreach (var deviation in deviations)
                {
                    float up1 = Y(previous.GetDeviationPrice(deviation.GetOffset(previous))), up2 = Y(current.GetDeviationPrice(deviation.GetOffset(current)));
                    float down1 = Y(previous.GetDeviationPrice(-deviation.GetOffset(previous))), down2 = Y(current.GetDeviationPrice(-deviation.GetOffset(current)));
                    // The fill is drawn before the band's edges and the VWAP line goes last, so
                    // lines stay on top of the areas.
                    if (deviation.FillArea)
                        gr.FillPolygon(deviation.AreaBrush, new[] { new PointF(x1, up1), new PointF(x2, up2), new PointF(x2, down2), new PointF(x1, down1) });
                    gr.DrawLine(deviation.LinePen, x1, up1, x2, up2);
                    gr.DrawLine(deviation.LinePen, x1, down1, x2, down2);
                }
                if (this.settings.ShowPermissibleDeviation)
                {
                    gr.DrawLine(this.settings.MPDDeviationLinePen, x1, Y(VwapBandPrice.GetPrice(previous, this.settings.MPDDeviationsValue, 1)), x2, Y(VwapBandPrice.GetPrice(current, this.settings.MPDDeviationsValue, 1)));
                    gr.DrawLine(this.settings.MPDDeviationLinePen, x1, Y(VwapBandPrice.GetPrice(previous, -this.settings.MPDDeviationsValue, 1)), x2, Y(VwapBandPrice.GetPrice(current, -this.settings.MPDDeviationsValue, 1)));
                }
                // In VwapAverage mode one pen is used; otherwise each segment takes the colour of
                // its end item's direction.
                var pen = this.settings.VwapLineDrawingMode == DvwapDrawingMethod.VwapAverage ? this.settings.VwapLinePen :
                    current.Direction == VwapDirection.Up ? this.settings.VwapPositiveLinePen : this.settings.VwapNegativeLinePen;
                gr.DrawLine(pen, x1, Y(previous.Value), x2, Y(current.Value));
            }

            if (items.Count > 0)
            {
                // Labels go at the last visible item whatever its range, and each band label
                // appears once above and once below the line.
                var last = items[items.Count - 1];
                if (this.settings.ShowVwapLabel)
                    gr.DrawString(this.settings.VwapLabel, this.settings.LabelVwapFont, this.settings.LabelVwapBrush, X(last.TicksLeft), Y(last.Value));
                foreach (var deviation in deviations.Where(d => d.ShowLabel))
                {
                    gr.DrawString(deviation.Label, deviation.LabelFont, deviation.LabelBrush, X(last.TicksLeft), Y(last.GetDeviationPrice(deviation.GetOffset(last))));
                    gr.DrawString(deviation.Label, deviation.LabelFont, deviation.LabelBrush, X(last.TicksLeft), Y(last.GetDeviationPrice(-deviation.GetOffset(last))));
                }
            }

            this.DrawForwardExtensions(gr, window, X, Y);
        }

        /// <summary>Each forward line from its start to its end (the window's right edge while it is open).</summary>
        private void DrawForwardExtensions(Graphics gr, ChartWindow window, Func<long, float> x, Func<double, float> y)
        {
            var calculator = this.forwardExtensions;
            // Nothing is drawn until the calculator has been recalculated.
            if (calculator == null || !calculator.IsRecalculated)
                return;
            float right = window.ClientRectangle.Right;
            void Draw(Pen pen, VwapForwardLine line)
            {
                if (line == null)
                    return;
                float py = y(line.Price);
                // A line whose end is DateTime.MaxValue ticks runs to the window's right edge; any
                // other line stops at its end time or at the right edge, whichever is further
                // left.
                gr.DrawLine(pen, x(line.StartTimeTicks), py, line.EndTimeTicks == DateTime.MaxValue.Ticks ? right : Math.Min(right, x(line.EndTimeTicks)), py);
            }

            // The areas are copied to a list before the loop, so the loop walks a fixed snapshot.
            foreach (var area in calculator.Areas.Values.ToList())
            {
                if (this.settings.ShowVwapForwardExtension)
                    Draw(this.settings.VwapForwardExtensionLinePen, area.VwapLine);
                if (this.settings.ShowDeviationsForwardExtensions && area.DeviationLines != null)
                {
                    foreach (var line in area.DeviationLines)
                    {
                        // A forward band is drawn only if its deviation is enabled and set to show
                        // forward extensions; this reads EnabledDeviations even when
                        // ShowStandardDeviation is off.
                        var deviation = this.settings.EnabledDeviations.FirstOrDefault(d => d.Id == line.DeviationId && d.ShowForwardExtensions);
                        if (deviation == null)
                            continue;
                        Draw(deviation.ForwardExtensionsPen, line);
                        Draw(deviation.ForwardExtensionsPen, line.LowerLine);
                    }
                }
                if (this.settings.ShowPermissibleDeviation)
                {
                    // Missing up or down lists count as empty, and the same
                    // ShowPermissibleDeviation switch governs these lines and the bands drawn with
                    // the items.
                    foreach (var line in (area.UpMpd ?? new List<VwapForwardLine>()).Concat(area.DownMpd ?? new List<VwapForwardLine>()))
                        Draw(this.settings.MPDDeviationLinePen, line);
                }
            }
        }

        public void Dispose()
        {
            // Only the reference is dropped; the calculator itself is not disposed here.
            this.forwardExtensions = null;
        }
    }
}
