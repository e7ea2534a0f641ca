/*
 * Draws order-book depth snapshots behind the chart's bars, either as heatmap cells or as vertical
 * volume bars, one column per bar. Symbol depth updates and history expansion only raise a pending
 * flag. TickAsync, when called, turns that flag into a fresh aggregated depth snapshot keyed by
 * the newest bar's open time, and copies it to bars added since the previous poll. Draw builds
 * price rows at the price-scale step, walks the visible bars from right to left, sums each bar's
 * snapshot into those rows, and then paints every collected column. FindMinMax reports the price
 * range of the visible snapshots, and setting CashItem resets all stored state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using Utils = TradingPlatform.PresentationLayer.Renderers.Chart.Utils;

namespace ChartPanel
{
    public class OrderFlowSurfaceRenderer : ChartBaseRenderer
    {
        /// <summary>
        /// Depth snapshots keyed by a bar's TicksLeft. Draw and FindMinMax look bars up by that
        /// key, so a bar with no entry draws nothing.
        /// </summary>
        private readonly Dictionary<long, Level2Snapshot> levelsByTime;
        private Symbol symbol;
        private readonly Chart chart;

        public bool AbbreviateVolumes = false;

        private CashItem cashItem;
        private bool isSuspended;

        /// <summary>
        /// Compared against the current UTC ticks in IsUpdateDue; it stays 0 unless set elsewhere,
        /// so the first poll is due at once.
        /// </summary>
        private long lastUpdateTicks;
        private readonly long updateIntervalTicks = TimeSpan.FromMilliseconds(500).Ticks;
        /// <summary>
        /// Set by RequestUpdate and read by TickAsync; it is the only link between the depth events
        /// and the snapshot work.
        /// </summary>
        private bool hasNewLevel2;
        private DomSurfaceSettings orderFlowRendererSettings;
        private Color textColor;
        private Font font;
        private MaxQuantityScaleMethod maxVolumeMode;
        private QuantityDisplayMethod displayMode = QuantityDisplayMethod.쓅쑾;
        private double fixedMaxVolume = 1;
        private int levelsCount = 10;
        private bool showVolumeMarkers = true;
        private bool allowAggregation = true;
        /// <summary>
        /// Count of history bars seen at the last TickAsync; -1 (and 0) means no earlier count, so
        /// UpdateLevels back-fills nothing.
        /// </summary>
        private int lastBarCount = -1;

        #region logic

        /// <summary>
        /// Moves the NewLevel2 subscription from the old symbol to the new one, so only the current
        /// symbol can raise updates; null just detaches.
        /// </summary>
        private Symbol Symbol
        {
            get => symbol;
            set
            {
                if (symbol != null)
                {
                    symbol.NewLevel2 -= OnNewLevel2;
                }

                symbol = value;
                if (symbol != null)
                {
                    symbol.NewLevel2 += OnNewLevel2;
                }
            }
        }

        /// <summary>
        /// Setting a value first tears everything down (handler, symbol, snapshots, bar count) so
        /// that no data from the previous series survives. The new item is kept only if it is
        /// non-null and its aggregation name equals the one returned by a.bj.쒇쓗(); otherwise the
        /// renderer stays empty.
        /// </summary>
        public CashItem CashItem
        {
            get => cashItem;
            set
            {
                if (cashItem != null)
                {
                    cashItem.HistoryExpanded -= OnHistoryExpanded;
                }

                cashItem = null;

                Symbol = null;
                levelsByTime.Clear();

                lastBarCount = -1;

                isSuspended = false;

                if (value == null)
                    return;

                // A series with any other aggregation is refused here, which leaves cashItem null,
                // and Draw then returns at once.
                if (value.historicalData.Aggregation.Name != a.bj.쒇쓗())
                    return;

                cashItem = value;

                if (cashItem != null)
                {
                    cashItem.HistoryExpanded += OnHistoryExpanded;
                    Symbol = cashItem.historicalData.Symbol;
                }

                isSuspended = false;
            }
        }

        /// <summary>
        /// History expansion only flags a refresh; the snapshot itself is taken on the next due
        /// TickAsync.
        /// </summary>
        private void OnHistoryExpanded(CashItem item, int from, int to)
        {
            RequestUpdate();
        }

        public DomSurfaceSettings OrderFlowRendererSettings
        {
            get => orderFlowRendererSettings;
            set => orderFlowRendererSettings = value;
        }

        /// <summary>
        /// Each colour property below swaps in a new brush or pen and disposes the old one, so
        /// callers set colours through the properties rather than assigning brushes.
        /// </summary>
        private SolidBrush bidBrush = new SolidBrush(Color.Empty);

        private Color BidColor
        {
            get => bidBrush.Color;
            set
            {
                bidBrush?.Dispose();
                bidBrush = new SolidBrush(value);
            }
        }

        private SolidBrush askBrush = new SolidBrush(Color.Empty);
        private Color AskColor
        {
            get => askBrush.Color;
            set
            {
                askBrush?.Dispose();
                askBrush = new SolidBrush(value);
            }
        }

        private Pen bidNewPen = new Pen(Color.Empty);
        private Color BidNewColor
        {
            get => bidNewPen.Color;
            set
            {
                bidNewPen?.Dispose();
                bidNewPen = new Pen(value);
            }
        }

        private Pen askNewPen = new Pen(Color.Empty);
        private Color AskNewColor
        {
            get => askNewPen.Color;
            set
            {
                askNewPen?.Dispose();
                askNewPen = new Pen(value);
            }
        }
        /// <summary>
        /// One setting drives both "level changed" pens; the getter reports the bid side because
        /// the setter keeps both sides equal.
        /// </summary>
        private Color LevelChangedColor
        {
            get => BidNewColor;
            set
            {
                BidNewColor = value;
                AskNewColor = value;
            }
        }

        private SolidBrush fontBrush = new SolidBrush(Color.Empty);
        private Color FontColor
        {
            get => fontBrush.Color;
            set
            {
                fontBrush?.Dispose();
                fontBrush = new SolidBrush(value);
            }
        }

        public bool ShowVolumeMarkers
        {
            get => showVolumeMarkers;
            set => showVolumeMarkers = value;
        }

        public bool AllowAggregation
        {
            get => allowAggregation;
            set => allowAggregation = value;
        }

        /// <summary>
        /// Only sets up the empty snapshot map and keeps the chart for quantity formatting and
        /// screen data; brushes stay Color.Empty until ThemeChanged runs.
        /// </summary>
        public OrderFlowSurfaceRenderer(Chart chart)
        {
            UseInAutoScale = true;
            levelsByTime = new Dictionary<long, Level2Snapshot>();
            this.chart = chart;
        }

        /// <summary>
        /// All three event arguments are ignored; any depth change just marks the book as dirty.
        /// </summary>
        private void OnNewLevel2(Symbol _, Level2Quote __, DOMQuote ___)
        {
            RequestUpdate();
        }

        /// <summary>
        /// Works in three passes: build the visible price rows, bucket each visible bar's snapshot
        /// into those rows while tracking the largest and smallest non-zero row volume, then paint
        /// the columns in the chosen mode. Any exception is swallowed, so a failing frame ends
        /// early with whatever was already painted.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            try
            {
                if (cashItem == null)
                    return;

                if (!(advParams is ChartRendererDrawingAdvancedParams advancedParams) || advancedParams.TerceraChart == null)
                    return;

                ChartCashItemSeries series = advancedParams.TerceraChart.MainCashItemSeries;
                var screenData = series.ChartScreenData;

                var clip = window.ClientRectangle;
                // Keeps every rectangle and marker inside the window's client area, even those for
                // rows near the edges.
                gr.SetClip(clip);

                // Columns are whole pixels wide. With clip.Right 800 and XScale 10.7, stepX is 10
                // and the newest column starts at 790, then 780, and so on.
                var stepX = (int)window.XScale;
                var x = clip.Right - stepX;
                ChartMainPriceRenderer.ProcessBarWidth(window, out var barWidth, out var barWidthC, false);

                // A step of zero (aggregation off and no symbol) throws in RoundToStep, and the
                // catch below then ends the frame with nothing drawn.
                var step = GetPriceStep(window, advancedParams);

                // Snaps the lowest visible price onto the step grid, so the rows line up with
                // multiples of the step.
                var minPrice = RoundToStep(step, window.FminFloatY);

                var prices = new List<decimal>();
                var axisValues = new List<decimal>();
                // The loop runs three steps past the top of the window. Example: step 0.25 and
                // FminFloatY 100.3 start at 100.25, and every candidate is then kept only if its
                // row is on screen.
                for (decimal axisValue = minPrice; axisValue <= (decimal)window.FmaxFloatY + 3 * step; axisValue += step)
                {
                    var yFromBottom = Math.Round(window.PointsConverter.GetScreenY((double)axisValue)) - clip.Bottom;

                    // yFromBottom is measured from the bottom edge, so it lies in (-Height, 0) only for
                    // prices whose row falls inside the clip.
                    if (clip.Height + yFromBottom > 0 && yFromBottom < 0)
                    {
                        // For relative or logagarmevio series the axis value is converted back to a
                        // real price for matching against book levels, while the axis value is
                        // kept for placing the row on screen.
                        decimal realPrice = axisValue;
                        switch (series.settings.DataType)
                        {
                            case ChartCashItemSeriesDataType.Relative:
                                realPrice = (decimal)advancedParams.MainPriceRenderer.cashSettings.relativeDataConverter.Revert((double)axisValue);
                                break;
                            case ChartCashItemSeriesDataType.Log:
                                realPrice = (decimal)advancedParams.MainPriceRenderer.cashSettings.logDataConverter.Revert((double)axisValue);
                                break;
                        }
                        // prices and axisValues stay index-aligned: prices holds real prices for
                        // matching, axisValues holds axis values used as screen keys.
                        prices.Add(realPrice);
                        axisValues.Add(axisValue);
                    }
                }
                // maxVolume covers every row of every visible bar and sets the full-scale value
                // for both draw modes. minVolume ignores empty rows and stays at double.MaxValue
                // if none are found.
                var maxVolume = 0d;
                double minVolume = double.MaxValue;
                var clientRectangle = new Rectangle(0, 0, 0, 0);

                var lines = new List<Level2VolumeAccumulator>();

                // Walks the screen items from newest to oldest, so lines[0] ends up as the
                // rightmost column with data, which is the one that gets volume markers.
                for (var i = screenData.Count - 1; i >= 0; i--)
                {
                    // Items with no history bar still use up a column width, so x stays aligned
                    // with the screen positions.
                    if (screenData[i].BaseIntervalIndex == -1)
                    {
                        x -= stepX;
                        continue;
                    }

                    var historyItem = cashItem.historicalData[screenData[i].BaseIntervalIndex, SeekOriginHistory.Begin] as HistoryItem;

                    // Bars without a snapshot for their open time are skipped and draw nothing.
                    if (historyItem != null && levelsByTime.TryGetValue(historyItem.TicksLeft, out var snapshot))
                    {
                        var barLine = new Level2VolumeAccumulator();

                        var levelIndex = 0;

                        // Skips book levels below the lowest visible row; they are sorted by
                        // price, so levelIndex only moves forward.
                        while (levelIndex < snapshot.Items.Count && (decimal)snapshot.Items[levelIndex].Price < prices[0])
                        {
                            ++levelIndex;
                        }
                        
                        // Each row takes every remaining book level priced up to and including the
                        // row price, so a row covers the gap (previous row, row]. Example: rows
                        // 100.00 and 100.25 with levels bid 100.00×3, ask 100.10×2 and ask
                        // 100.20×4 give row 100.00 = 3 as buy and row 100.25 = 6 as sell.
                        for (var row = 0; row < prices.Count; row++)
                        {
                            if (levelIndex >= snapshot.Items.Count)
                                break;

                            if ((decimal)snapshot.Items[0].Price > prices[row]) 
                                continue;

                            var volume = 0d;
                            var side = 1;

                            // Because levelIndex is never reset between rows, each book level is
                            // counted in exactly one row.
                            for (; levelIndex < snapshot.Items.Count && (decimal)snapshot.Items[levelIndex].Price <= prices[row]; levelIndex++)
                            {
                                volume += snapshot.Items[levelIndex].Volume;
                                side = snapshot.Items[levelIndex].Side;
                            }

                            if (volume > maxVolume)
                                maxVolume = volume;

                            if (volume > 0 && volume < minVolume)
                                minVolume = volume;

                            if (volume == 0)
                                continue;

                            // A row is filed as buy or sell by the side of the last level summed
                            // into it, even when a bucket mixes bid and ask levels.
                            if (side == 1)
                                barLine.BuyVolumes.Add((double)axisValues[row], volume);
                            else
                                barLine.SellVolumes.Add((double)axisValues[row], volume);
                        }

                        if (barLine.SellVolumes.Count != 0 || barLine.BuyVolumes.Count != 0)
                        {
                            // The column's left x is stored in Count, and both draw methods read
                            // it back as the rectangle's left edge.
                            barLine.Count = (int)x;
                            lines.Add(barLine);
                        }

                        x -= stepX;
                        continue;
                    }

                    x -= stepX;
                }

                // Screen height of one price row, in pixels. Both modes derive their cell height
                // from it.
                var chartStep = (double)step * window.YScale;

                // In fixed mode the user's maximum replaces the measured maximum and the measured
                // minimum is taken in lots; the drawing methods then divide volumes by lot size so
                // all are in lots.
                if (maxVolumeMode == MaxQuantityScaleMethod.쓅쒿)
                {
                    maxVolume = fixedMaxVolume;
                    minVolume /= Symbol.LotSize;
                }

                // Columns are painted from oldest (leftmost) to newest. Buy then sell are drawn
                // for each column, and the bars leave a 10% gap between rows.
                if (displayMode == QuantityDisplayMethod.쓅쑳)
                {
                    chartStep *= 0.9;
                    for (var i = lines.Count - 1; i >= 0; i--)
                    {
                        DrawVolumeBars(gr, clip, window, lines, true, i, chartStep, maxVolume, stepX,
                            clientRectangle);
                        DrawVolumeBars(gr, clip, window, lines, false, i, chartStep, maxVolume, stepX,
                            clientRectangle);
                    }
                }
                else if (displayMode == QuantityDisplayMethod.쓅쑾)
                {
                    // In the default display mode, heatmap cells are one pixel shorter than the
                    // row so that rows stay apart, but never less than 2 px high.
                    chartStep -= 1;
                    chartStep = Math.Max(2, chartStep);
                    for (var i = lines.Count - 1; i >= 0; i--)
                    {
                        DrawHeatmapLevels(gr, window, lines, true, i, chartStep, maxVolume, minVolume, stepX);
                        DrawHeatmapLevels(gr, window, lines, false, i, chartStep, maxVolume, minVolume, stepX);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Paints one column's buy or sell rows as rectangles centred on the row price, with
        /// opacity and colour taken from the row's share of maxVolume. Volumes are divided by lot
        /// size only in the fixed scale mode, to match the fixed maximum.
        /// </summary>
        private void DrawHeatmapLevels(Graphics gr, ChartWindow window, List<Level2VolumeAccumulator> lines, bool positive, int listIndex,
            double height, double maxVolume, double minVolume, int barWidth)
        {
            Level2VolumeAccumulator line = lines[listIndex];
            var volumes = positive ? line.BuyVolumes : line.SellVolumes;

            foreach (var volume in volumes)
            {
                double y = window.PointsConverter.GetScreenY(volume.Key);

                RectangleF barRectangle = new RectangleF(line.Count, (float)(y - (height / 2)), barWidth,
                    (float)height);

                double variableVolume = volume.Value;

                if (maxVolumeMode == MaxQuantityScaleMethod.쓅쒿)
                    variableVolume /= Symbol.LotSize;

                // Share of full scale. In the fixed mode it can exceed 1, and the clamp below then
                // caps the opacity at 255.
                double colorK = variableVolume / maxVolume;

                double alfa = colorK * 255;

                // HighLow colouring shows every cell fully opaque, leaving the five-colour
                // gradient to carry the volume.
                if (OrderFlowRendererSettings != null && OrderFlowRendererSettings.Level2ColoringMode == TradesOrderFlowLevel2ColoringMode.HighLow)
                {
                    alfa = 255;
                }

                alfa = Math.Max(1, alfa);
                alfa = Math.Min(255, alfa);

                // Contrast dims the weaker cells. With contrast 50, the threshold is 0.5, and a
                // cell at colorK 0.25 gets a divisor of 6 - 0.25/0.5×4 = 4, so its opacity falls
                // from 63.75 to about 15.9. The divisor runs from 6 at zero volume down to 2 at
                // the threshold.
                if (OrderFlowRendererSettings != null && OrderFlowRendererSettings.DomLevelsContrast > 0)
                {
                    var minAlfa = (100 - OrderFlowRendererSettings.DomLevelsContrast) / 100d;
                    if (colorK <= minAlfa)
                    {
                        var dif = (colorK / minAlfa) * 4;
                        dif = (5 - dif) + 1;
                        alfa /= dif;
                        alfa = Math.Max(1, alfa);
                    }
                }

                // Without settings, the theme's bid and ask colours are used in the two-colour
                // style.
                if (OrderFlowRendererSettings == null || OrderFlowRendererSettings.Level2ColoringMode == TradesOrderFlowLevel2ColoringMode.Bichrome)
                {
                    var bichromeColor = OrderFlowRendererSettings == null
                        ? (positive ? BidColor : AskColor)
                        : (positive ? OrderFlowRendererSettings.BichromeBuyColor.Color : OrderFlowRendererSettings.BichromeSellColor.Color);

                    using (SolidBrush brush = new SolidBrush(
                               Color.FromArgb((int)alfa, bichromeColor)))
                    {
                        gr.FillRectangle(brush, barRectangle);
                    }
                }
                else if (OrderFlowRendererSettings.Level2ColoringMode == TradesOrderFlowLevel2ColoringMode.Monochrome)
                {
                    using (SolidBrush brush = new SolidBrush(
                               Color.FromArgb((int)alfa, OrderFlowRendererSettings.MonochromeColor.Color)))
                    {
                        gr.FillRectangle(brush, barRectangle);
                    }
                }
                else
                {
                    // This branch is reached for any other colouring mode, HighLow included. The
                    // range from minVolume to maxVolume is split into four equal bands that blend
                    // five colours. Example: min 10 and max 90 give h 20 and bounds 30, 50 and 70,
                    // so a volume of 40 lies halfway between colours 2 and 3.
                    var h = (maxVolume - minVolume) / 4;

                    var a = minVolume + h * 1;
                    var b = minVolume + h * 2;
                    var c = minVolume + h * 3;

                    if (variableVolume < a)
                    {
                        // den is the position inside the band, from 0 to 1. InterpolateColor
                        // clamps it, and a NaN value from a zero-width band gives the upper
                        // colour.
                        var den = (variableVolume - minVolume) / h;

                        using (SolidBrush brush = new SolidBrush(
                                   Color.FromArgb((int)alfa, InterpolateColor(
                                       OrderFlowRendererSettings.HeatmapColor1,
                                       OrderFlowRendererSettings.HeatmapColor2, den))))
                        {
                            gr.FillRectangle(brush, barRectangle);
                        }
                    }
                    else if (variableVolume >= a && variableVolume < b)
                    {
                        var den = (variableVolume - a) / h;
                        using (SolidBrush brush = new SolidBrush(
                                   Color.FromArgb((int)alfa, InterpolateColor(
                                       OrderFlowRendererSettings.HeatmapColor2,
                                       OrderFlowRendererSettings.HeatmapColor3, den))))
                        {
                            gr.FillRectangle(brush, barRectangle);
                        }
                    }
                    else if (variableVolume >= b && variableVolume < c)
                    {
                        var den = (variableVolume - b) / h;
                        using (SolidBrush brush = new SolidBrush(
                                   Color.FromArgb((int)alfa, InterpolateColor(
                                       OrderFlowRendererSettings.HeatmapColor3,
                                       OrderFlowRendererSettings.HeatmapColor4, den))))
                        {
                            gr.FillRectangle(brush, barRectangle);
                        }
                    }
                    else
                    {
                        var den = (variableVolume - c) / h;
                        using (SolidBrush brush = new SolidBrush(
                                   Color.FromArgb((int)alfa, InterpolateColor(
                                       OrderFlowRendererSettings.HeatmapColor4,
                                       OrderFlowRendererSettings.HeatmapColor5, den))))
                        {
                            gr.FillRectangle(brush, barRectangle);
                        }
                    }
                }

                // Markers are drawn only for the newest column with data, just right of the
                // column, and show the raw volume before any lot division.
                if (ShowVolumeMarkers && listIndex == 0)
                {
                    DrawVolumeMarker(gr, volume.Value, line.Count + barWidth + 10, y);
                }
            }
        }

        /// <summary>
        /// Linear blend from colorB at den 0 to colorA at den 1. den is kept to 0..1 (a volume above a
        /// fixed maximum gives more than 1), and a band of no width (every volume equal, so den is
        /// NaN) gives colorA.
        /// </summary>
        private static Color InterpolateColor(Color colorB, Color colorA, double den)
        {
            den = double.IsNaN(den) ? 1 : Math.Min(1, Math.Max(0, den));
            var alfa = colorB.A + den * (colorA.A - colorB.A);
            var r = colorB.R + den * (colorA.R - colorB.R);
            var g = colorB.G + den * (colorA.G - colorB.G);
            var b = colorB.B + den * (colorA.B - colorB.B);

            return Color.FromArgb((int)alfa, (int)r, (int)g, (int)b);
        }

        /// <summary>
        /// Draws one column's buy or sell rows as bars whose height grows with volume: buy bars
        /// rise above the row's y and sell bars hang below it. A bar whose volume at the same price
        /// differs from the column to its left gets an outline along its left edge in the warning
        /// colour.
        /// </summary>
        private void DrawVolumeBars(Graphics gr, Rectangle rect, ChartWindow window, List<Level2VolumeAccumulator> lines, bool upPrice,
            int listIndex, double yDelta, double maxVolume, int stepX, Rectangle clientRectangle)
        {
            Level2VolumeAccumulator line = lines[listIndex];

            bool k = false;

            Dictionary<double, double> oldLineSide = null;

            foreach (var volume in upPrice ? line.BuyVolumes : line.SellVolumes)
            {
                var variableVolume = volume.Value;

                if (maxVolumeMode == MaxQuantityScaleMethod.쓅쒿)
                    variableVolume /= Symbol.LotSize;

                k = false;

                // The oldest column has no neighbour to its left, so it never gets a change mark.
                // A price missing from the neighbour is not marked either.
                if (listIndex != lines.Count - 1)
                {
                    oldLineSide = upPrice ? lines[listIndex + 1].BuyVolumes : lines[listIndex + 1].SellVolumes;

                    if (oldLineSide.ContainsKey(volume.Key))
                        k = !(oldLineSide[volume.Key] == volume.Value);
                }

                var y = (int)window.PointsConverter.GetScreenY(volume.Key);

                // Height is scaled to the row height and kept between 1 px and a full row.
                // Example: yDelta 18, maxVolume 100 and volume 25 give 4.5, which is cut to 4 px.
                var variableHeight = variableVolume * yDelta / maxVolume;
                variableHeight = Math.Max(variableHeight, 1);
                variableHeight = Math.Min(variableHeight, yDelta);

                // Buy bars start at y minus their height so that they grow upward from the row
                // line, while sell bars start at y.
                var clientR = new Rectangle(line.Count,
                    (int)(y - (upPrice ? variableHeight : 0)), stepX, (int)variableHeight);
                gr.FillRectangle(upPrice ? bidBrush : askBrush, clientR);

                // The change mark compares raw volumes, not lot-divided ones.
                if (k)
                    gr.DrawLine(upPrice ? bidNewPen : askNewPen, clientR.X, clientR.Y, clientR.X, clientR.Bottom);

                if (ShowVolumeMarkers && listIndex == 0)
                {
                    DrawVolumeMarker(gr, volume.Value, line.Count + stepX + 10, y);
                }
            }
        }

        /// <summary>
        /// Draws the volume as text, centred vertically on cy, in a box 10 px wider than the
        /// measured text. Nothing is drawn without a symbol, because the quantity formatting needs
        /// one.
        /// </summary>
        private void DrawVolumeMarker(Graphics gr, double v, int x, double cy)
        {
            if (Symbol == null)
            {
                return;
            }

            // Formatting follows the chart's lots-or-units display option.
            var text = chart.FormattedValueProvider.FormatQuantity(v, Symbol, Chart.DisplayQuantityInLots);
            var size = gr.MeasureString(text, font);
            var rec = new Rectangle(x, (int)(cy - size.Height / 2), (int)size.Width + 10, (int)size.Height);
            gr.DrawString(text, font, fontBrush, rec, Utils.StringFormatCenterCenter);
        }

        /// <summary>
        /// Returns the price distance between rows. With aggregation off this is one tick (0
        /// without a symbol); otherwise it is the same step the price scale uses for its labels, so
        /// that rows match the axis grid.
        /// </summary>
        private decimal GetPriceStep(ChartWindow window, ChartRendererDrawingAdvancedParams p)
        {
            if (!AllowAggregation)
            {
                if (p.Symbol == null)
                    return 0;
                else
                    return (decimal)p.Symbol.TickSize;
            }


            var priceScaleRenderer = window.PriceScaleRenderer;
            var size = (int)priceScaleRenderer.PriceScaleSettings.PriceScaleFont.Size;
            var maxFloatY = window.FmaxFloatY;
            var minFloatY = window.FminFloatY;
            var maxC = priceScaleRenderer.MaxC;
            var minC = priceScaleRenderer.MinC;
            // Sets the label spacing used to size the scale step: the scale font size plus 18 px.
            var labelHeight = size + 18;
            var tickSize = p.Symbol?.TickSize;
            decimal? tickSizeDecimal = (decimal?)tickSize;
            var scaleStep = priceScaleRenderer.CalcScaleStep(maxFloatY, minFloatY, maxC, minC, labelHeight, tickSizeDecimal);
            // The raw step is adjusted for the symbol's tick size and for the series data type,
            // with Absolute assumed when there is no main series.
            scaleStep = priceScaleRenderer.CorrectStep(yStep: scaleStep, symbol: p.Symbol, tickSizeValue: p.Symbol != null ? (double)p.Symbol.TickSize : 0d,
                cashItemDataType: p.MainPriceRenderer.Series != null
                    ? ((ChartCashItemSeries)p.MainPriceRenderer.Series).settings.DataType
                    : ChartCashItemSeriesDataType.Absolute);
            return (decimal)scaleStep;
        }

        /// <summary>
        /// Rounds v to the nearest multiple of step. Example: step 0.25 and v 100.3 give 401.2,
        /// which rounds to 401 and becomes 100.25. Decimal Math.Round rounds midpoints to even, and
        /// a step of zero throws DivideByZeroException.
        /// </summary>
        private decimal RoundToStep(decimal step, double v)
        {
            var tickDigits = 1m / step;
            var realStep = Math.Round((decimal)v * tickDigits) / tickDigits;

            return realStep;
        }

        #endregion

        #region order book logic

        /// <summary>
        /// Does nothing until a cash item and a symbol are set and the renderer is not suspended. A
        /// snapshot is taken only when new depth data has been flagged and the update interval has
        /// passed.
        /// </summary>
        public void TickAsync()
        {
            if (CashItem == null || Symbol == null || isSuspended) return;

            if (hasNewLevel2 && IsUpdateDue(out var numTicks))
            {
                var count = CashItem.historicalData.Count;
                // The snapshot goes to the newest bar, and the bar count from the previous poll
                // tells UpdateLevels how many newer bars to back-fill.
                UpdateLevels(count - 1, lastBarCount);
                lastBarCount = count;
            }
        }

        /// <summary>
        /// Raises the flag only when there is a series with at least one bar and a symbol, since
        /// UpdateLevels reads the last bar.
        /// </summary>
        private void RequestUpdate()
        {
            if (CashItem == null || CashItem.historicalData.Count == 0 || Symbol == null)
                return;

            hasNewLevel2 = true;
        }

        /// <summary>
        /// Takes the symbol's current book, aggregated by price level with levelsCount levels per
        /// side, and stores it under bar index's open time, replacing any earlier snapshot for that
        /// bar. When oldCount is positive, bars from index - 1 down to oldCount - 1 get the same
        /// items. Example: oldCount 100 and index 102 fill bars 101, 100 and 99.
        /// </summary>
        private void UpdateLevels(int index, int oldCount)
        {
            var item = cashItem.historicalData[index, SeekOriginHistory.Begin] as HistoryItem;

            if (item == null)
            {
                return;
            }

            // The book is read at call time, not at event time, so one snapshot reflects every
            // depth change since the last due poll.
            var quotes = Symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections(
                new GetDepthOfMarketParameters
                {
                    GetLevel2ItemsParameters = new GetLevel2ItemsParameters
                    {
                        AggregateMethod = AggregateMethod.ByPriceLVL,
                        LevelsCount = levelsCount
                    }
                });

            var snapshot = new Level2Snapshot()
            {
                Time = item.TicksLeft,
            };

            // Side 1 marks bids and side 0 marks asks. Draw uses 1 to choose the buy list.
            foreach (var quote in quotes.Bids)
            {
                snapshot.Items.Add(new Level2ChartItem(quote.Price, quote.Size, 1));
            }

            foreach (var quote in quotes.Asks)
            {
                snapshot.Items.Add(new Level2ChartItem(quote.Price, quote.Size, 0));
            }

            // Draw's forward walk needs these items in ascending price order, so the sort must
            // come before the snapshot is stored.
            snapshot.Items.Sort();
            levelsByTime[item.TicksLeft] = snapshot;

            try
            {
                // The copies share the same Items list as the newest snapshot, so all back-filled
                // bars show the book taken at this poll.
                if (oldCount > 0)
                {
                    while (index >= oldCount)
                    {
                        index--;
                        var ci2 = cashItem.historicalData[index, SeekOriginHistory.Begin] as HistoryItem;

                        if (ci2 != null)
                        {
                            var previousSnapshot = new Level2Snapshot()
                            {
                                Time = ci2.TicksLeft
                            };
                            previousSnapshot.Items = snapshot.Items;
                            levelsByTime[ci2.TicksLeft] = previousSnapshot;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
        }

        /// <summary>
        /// Returns true when more than 500 ms of ticks have passed since lastUpdateTicks, and
        /// passes out the current UTC ticks it compared against.
        /// </summary>
        private bool IsUpdateDue(out long l)
        {
            l = Core.Instance.TimeUtils.DateTimeUtcNow.Ticks;

            if (l - lastUpdateTicks > updateIntervalTicks)
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Loads the font and all brush and pen colours from the selected theme. The level-change
        /// pens for both sides take the warning colour.
        /// </summary>
        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);

            font = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.Regular9F;
            FontColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            BidColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.BuyColor;
            AskColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SellColor;
            textColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            BidNewColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;
            AskNewColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.WarningColor;
        }

        /// <summary>
        /// Gives the lowest and highest book price over the snapshots of the visible bars, with two
        /// ticks of headroom added above. With no snapshots, or on any exception, it defers to the
        /// base range.
        /// </summary>
        public override bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            try
            {
                if (levelsByTime == null || levelsByTime.Count == 0)
                    return base.FindMinMax(out min, out max, window);

                min = double.MaxValue;
                max = double.MinValue;

                var canvasDataCollection = chart.MainCashItemSeries.ChartScreenData;

                // Collects the open times of visible bars only, so book data for bars scrolled off
                // screen does not widen the range.
                var historyItems = new List<long>();

                for (var i = 0; i < canvasDataCollection.Count; i++)
                {
                    if (canvasDataCollection[i].BaseIntervalIndex == -1)
                        continue;

                    var ci =
                        cashItem.historicalData[canvasDataCollection[i].BaseIntervalIndex, SeekOriginHistory.Begin] as
                            HistoryItem;

                    historyItems.Add(ci.TicksLeft);
                }
                foreach (long item in historyItems)
                {
                    if (levelsByTime.TryGetValue(item, out var value))
                    {
                        if (value.Min < min)
                            min = value.Min;
                        if (value.Max > max)
                            max = value.Max;
                    }
                }

                // Headroom is added only when at least one visible bar had a snapshot; otherwise
                // min and max keep their sentinel values.
                if (min != double.MaxValue && max != double.MinValue)
                {
                    max = max + 2 * symbol.TickSize;
                }

                return true;
            }
            catch
            {
                return base.FindMinMax(out min, out max, window);
            }
        }

        /// <summary>
        /// The getter appends this renderer's items to the base settings, and the setter reads them
        /// back by the same names. Each item is applied only if it is present and has the expected
        /// type, so a partial list changes only the fields it carries.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                // Levels per side requested from the book, between 1 and 1000. UpdateLevels reads
                // it on its next snapshot.
                settings.Add(new SettingItemInteger(a.bj.쒇쒷(), levelsCount)
                {
                    Text = a.bj.쒇쓝(),
                    Minimum = 1,
                    Maximum = 1000,
                    Increment = 1,
                    SortIndex = 30
                });

                var displayModeItems = new List<SelectItem> { new SelectItem(a.bj.쒇쒙(), 0), new SelectItem(a.bj.쒇쓍(), 1) };

                settings.Add(new SettingItemSelectorLocalized(a.bj.쒇쓞(),
                    displayModeItems.GetItemByValue((int)displayMode), displayModeItems)
                {
                    Text = a.bj.쒇쓐(),
                    SortIndex = 40
                });

                var maxVolumeModeItems = new List<SelectItem> { new SelectItem(a.bj.쒇쓄(), 0), new SelectItem(a.bj.쒇쒲(), 1) };

                var selectedMaxVolumeMode = maxVolumeModeItems.First(x => (int)x.Value == (int)maxVolumeMode);

                // Enables the fixed maximum field only while the scale selector holds the item
                // whose value is 1.
                var fixedMaxRelation = new SettingItemRelationEnability(a.bj.쒇쒟(),
                    new object[] { maxVolumeModeItems.First(x => (int)x.Value == 1) });
                settings.Add(new SettingItemSelectorLocalized(a.bj.쒇쒟(), selectedMaxVolumeMode, maxVolumeModeItems)
                {
                    Text = a.bj.쒇쒫(),
                    SortIndex = 10
                });

                // The fixed maximum moves in steps of the symbol's minimum lot (0.01 without a
                // symbol), and its decimal places follow that step's precision.
                var minVolume = symbol?.MinLot ?? .01;

                settings.Add(new SettingItemDouble(a.bj.쒇쓳(), fixedMaxVolume)
                {
                    Minimum = 1,
                    Increment = minVolume,
                    DecimalPlaces = TradingPlatform.BusinessLayer.Utils.CoreMath.GetValuePrecision((decimal)minVolume),
                    Text = a.bj.쒇쒑(),
                    Relation = fixedMaxRelation,
                    SortIndex = 20
                });

                settings.Add(new SettingItemBoolean(a.bj.쒇쓌(), showVolumeMarkers)
                {
                    Text = a.bj.쒇쓑(),
                    SortIndex = 50
                });

                settings.Add(new SettingItemPairColor(a.bj.쓴쒳(),
                    new PairColor(BidColor, AskColor, loc._(a.bj.쒇쒐(), null, a.bj.쒇쓷()),
                        loc._(a.bj.쒇쓵(), null, a.bj.쒇쓷())))
                {
                    Text = loc._(a.bj.쒇쒢(), null, a.bj.쒇쓷()),
                });
                settings.Add(new SettingItemColor(a.bj.쓴쒴(), LevelChangedColor)
                {
                    Text = loc._(a.bj.쒇쓡(), null, a.bj.쒇쓷()),
                    SortIndex = 60
                });

                return settings;
            }

            // Applies the base settings first, then copies each recognised item into its field.
            // The new values take effect on the next Draw or snapshot.
            set
            {
                base.Settings = value;

                // The two selectors store plain integers 0 or 1, which are cast straight to the
                // display and scale enums.
                if (value.GetItemByName(a.bj.쒇쒷()) is SettingItemInteger sizeStep)
                    levelsCount = (int)sizeStep.Value;

                if (value.GetItemByName(a.bj.쒇쓞()) is SettingItemSelectorLocalized quantityDisplayMethod)
                    displayMode = (QuantityDisplayMethod)((SelectItem)quantityDisplayMethod.Value).Value;

                if (value.GetItemByName(a.bj.쒇쒟()) is SettingItemSelectorLocalized maxQuantityScaleMethod)
                    maxVolumeMode = (MaxQuantityScaleMethod)((SelectItem)maxQuantityScaleMethod.Value).Value;
                if (value.GetItemByName(a.bj.쓴쒴()) is SettingItemColor levelChangeColor)
                    LevelChangedColor = (Color)levelChangeColor.Value;

                if (value.GetItemByName(a.bj.쒇쓳()) is SettingItemDouble fixedMaxValue)
                    fixedMaxVolume = (double)fixedMaxValue.Value;

                if (value.GetItemByName(a.bj.쒇쓌()) is SettingItemBoolean showVolumeMarkersItem)
                    ShowVolumeMarkers = (bool)showVolumeMarkersItem.Value;

                // Color1 of the pair sets the bid colour and Color2 sets the ask colour, matching
                // the order in which the getter builds the pair.
                if (value.GetItemByName(a.bj.쓴쒳()) is SettingItemPairColor bidAskColor)
                    if (bidAskColor.Value is PairColor color)
                    {
                        BidColor = color.Color1;
                        AskColor = color.Color2;
                    }
            }
        }
    }
}
