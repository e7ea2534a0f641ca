/*
 * Draws one or more volume-profile histograms onto a GDI+ Graphics. For each parameter set it
 * builds a price-filtered DataItemsTable. The largest item across all tables sets a shared scale
 * for bar lengths. Each histogram then gets, in order, an optional grid, one bar and label per
 * price level (colored by field, coloring mode and value-area membership, with POC highlighting),
 * value-area borders or rays, and a side line with a total box. POC, VAL and VAH levels can be
 * returned through ProfileIntersectionInfo instead of being drawn as rays, and price-axis pointers
 * are appended to an optional cache. The rectangle fields are scratch state that each call
 * overwrites.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    using TradingPlatform.PresentationLayer.Renderers.Chart;

    /// <summary>
    /// Stateless between calls except for reusable rectangles and formats; all inputs arrive as
    /// parameters of DrawVolumeProfileHistogram.
    /// </summary>
    public class VolumeProfileHistogramRenderer
    {
        private const int minimalBarThickness = 1;

        /// <summary>
        /// Floor in pixels for bar thickness; when one price step maps to fewer pixels, levels
        /// sharing a pixel row are merged into a single bar.
        /// </summary>
        private const int maximalBarThickness = 3;

        /// <summary>
        /// Pixels added on both sides of the chart client area to form the horizontal bounds
        /// outside which bars are skipped or clipped.
        /// </summary>
        private const int widthCorrection = 50;

        private const string TOTAL = "Total: ";

        private const string PROFILE_VALUE_DELIMITER = "/";

        /// <summary>
        /// Scratch rectangle for the current bar: Height is set once per call, X, Y and Width per
        /// level; after the level loop its last values feed the value-area line offsets and
        /// intersection rectangles.
        /// </summary>
        private RectangleF barChartRectangle;

        /// <summary>
        /// Scratch rectangle for the current level's label, positioned relative to
        /// barChartRectangle.
        /// </summary>
        private RectangleF priceTextRect;

        /// <summary>
        /// Receives a copy of the last processed bar rectangle.
        /// </summary>
        private RectangleF totalTextRect;

        private RectangleF totalInfoDrawingRectangle;

        /// <summary>
        /// Centers label text both ways inside priceTextRect.
        /// </summary>
        private readonly StringFormat textCenterFormat;

        /// <summary>
        /// Horizontal-only centering passed to the rounded total box.
        /// </summary>
        private readonly StringFormat alignCenterFormat;

        /// <summary>
        /// Used for the total box when the settings carry no TotalFont.
        /// </summary>
        private readonly Font defaultTotalFont;

        /// <summary>
        /// Creates the reusable formats and scratch rectangles once so each draw call only mutates
        /// them.
        /// </summary>
        public VolumeProfileHistogramRenderer()
        {
            this.textCenterFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };

            this.alignCenterFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
            };

            this.defaultTotalFont = TradingPlatform.PresentationLayer.Plugins.Resources.Fonts.UbuntuMedium10;

            this.barChartRectangle = default;
            this.priceTextRect = default;
            this.totalTextRect = default;
            // The initial height of 20 is replaced before each use by the measured text height
            // plus padding.
            this.totalInfoDrawingRectangle = new RectangleF() { Height = 20 };
        }

        public void DrawVolumeProfileHistogram(
            VolumeProfileHistogramParameters[] histogramsParameters,
            Symbol symbol,
            Graphics gr,
            ChartWindow ww,
            ChartSeriesDataConverter priceConverter,
            RectangleF rectangle,
            int customStep,
            double symbolTickSize,
            System.Collections.Generic.List<DrawPointer> pointersCache = null,
            double volumeAnalysisForcedAggregationLevel = 1,
            ProfileIntersectionInfo profileIntersectionInfo = null,
            bool onlyPOCDrawing = false,
            IFormattedValueProvider formattedValueProvider = null,
            double minPrice = double.MaxValue,
            double maxPrice = double.MinValue,
            Func<double, MultiModeBrush> getBrushFunc = null)
        {
            // Horizontal drawing bounds extend widthCorrection past the client area, e.g. a client
            // area spanning 0..800 gives bounds -50..850.
            int minimalBoundForDrawings = ww.ClientRectangle.Left - VolumeProfileHistogramRenderer.widthCorrection;
            int maxBoundForDrawings = ww.ClientRectangle.Right + VolumeProfileHistogramRenderer.widthCorrection;
            // Passed to every GetScreenYFast call as the bottom reference.
            int bottomY = ww.ClientRectangle.Bottom;

            // Anti-aliasing is off for the whole drawing, and the finally block restores the
            // previous mode even after a logged exception.
            var prevSmoothingMode = gr.SmoothingMode;
            gr.SmoothingMode = SmoothingMode.None;

            try
            {
                // Effective price step, e.g. tick 0.25 with customStep 4 gives 1.0; it is raised
                // to the symbol's minimum analysis tick when that is set (not NaN) and larger,
                // then multiplied by the forced aggregation level, e.g. 2 gives 2.0.
                double tickSize = symbolTickSize * customStep;
                if (!double.IsNaN(symbol.MinVolumeAnalysisTickSize) && tickSize < symbol.MinVolumeAnalysisTickSize)
                {
                    tickSize = symbol.MinVolumeAnalysisTickSize;
                }

                tickSize *= volumeAnalysisForcedAggregationLevel;

                // Two prices one step apart; their screen distance is the pixel height of one
                // price level.
                double point1 = tickSize * 2;
                var point2 = tickSize;

                // With a log converter the two points go through Revert before
                // GetChartPriceScreenY applies the converter's Calculate.
                if (priceConverter is ChartSeriesLogDataConverter logConverter)
                {
                    point1 = logConverter.Revert(point1);
                    point2 = logConverter.Revert(point2);
                }

                // E.g. prices mapping to Y 412 and 400 give a 12 px thickness.
                int barThickness = (int)Math.Round(Math.Abs((float)(this.GetChartPriceScreenY(point2, ww, priceConverter, bottomY) - this.GetChartPriceScreenY(point1, ww, priceConverter, bottomY))));

                // Thinner than 3 px forces a 3 px thickness, and levels that collapse onto one
                // pixel row are merged so that only the largest value per row is drawn.
                bool forceSolidBar = false;
                if (barThickness < maximalBarThickness)
                {
                    forceSolidBar = true;
                    barThickness = maximalBarThickness;
                }

                // Label font is the largest one whose height fits the bar thickness.
                var totalInfoFont = VolumeAnalysisUtils.GetMaxFontSizeForHeight(int.MaxValue, barThickness, false);
                var valueAreaData = new DataItemsTable[histogramsParameters.Length];
                // Shared maximum across all histograms, so bar lengths are comparable between
                // them.
                double maxItem = double.MinValue;

                for (int i = 0; i < histogramsParameters.Length; i++)
                {
                    // Each table keeps only items within minPrice..maxPrice; the defaults
                    // (MaxValue, MinValue) are passed unchanged when no range is given.
                    valueAreaData[i] = DataItemsTable.CreateDataItemsTable(histogramsParameters[i].VolumeAnalysisData, histogramsParameters[i].Settings.Field, true, minPrice, maxPrice);
                    maxItem = Math.Max(valueAreaData[i].MaxItem, maxItem);
                }

                // Bar height leaves a one-pixel gap on each side and the label one pixel less than
                // the thickness, e.g. thickness 12 gives bar 10 and label 11; the forced thickness
                // 3 gives a 1 px bar, which takes the DrawLine paths below.
                this.barChartRectangle.Height = barThickness - 1 - 1;
                this.priceTextRect.Height = barThickness - 1;

                for (int i = 0; i < valueAreaData.Length; i++)
                {
                    VolumeProfileHistogramSettings histogramSettings = histogramsParameters[i].Settings;

                    float lastChartPrice = float.NaN;
                    float lastTextY = float.NaN;

                    // Without a value area the range collapses to the POC index, so only that
                    // index counts as inside.
                    var vaFromIndex = valueAreaData[i].MaxItemIndex;
                    var vaToIndex = valueAreaData[i].MaxItemIndex;

                    if (histogramSettings.ShowValueArea)
                    {
                        var valueAreaRange = valueAreaData[i].CalculateValueArea(histogramSettings.ValueAreaPerc);
                        vaFromIndex = valueAreaRange.BottomPriceIndex;
                        vaToIndex = valueAreaRange.TopPriceIndex;
                    }

                    // An index beyond the items ends the whole call, so later histograms in the
                    // array are not drawn either.
                    if (valueAreaData[i].DataItems.Length <= vaToIndex || valueAreaData[i].DataItems.Length <= vaFromIndex)
                    {
                        return;
                    }

                    // Merge state for forceSolidBar: the largest value and its index since the
                    // last emitted level, and the pixel row of that emission.
                    double highestItem = double.MinValue;
                    int highestItemIndex = int.MinValue;
                    float lastProcessedChartPrice = float.NaN;

                    // Grid only when bars are more than 4 px apart and the bar is taller than 3
                    // px.
                    if (histogramSettings.DrawGrid && ww.XScale > 4 && this.barChartRectangle.Height > 3)
                    {
                        // Vertical lines start at the bar at or left of rectangle.X and repeat
                        // every XScale pixels, spanning from half a bar below the lowest price to
                        // half a bar above the highest.
                        int startBarIndex = (int)Math.Floor(ww.PointsConverter.GetBarIndexByScreenX(rectangle.X));
                        var startX = (int)ww.PointsConverter.GetScreenX(startBarIndex);
                        var startY = (int)(ww.PointsConverter.GetScreenY(valueAreaData[i].LowestPrice) + (barThickness / 2));
                        var endY = (int)ww.PointsConverter.GetScreenY(valueAreaData[i].HighestPrice) - (barThickness / 2);

                        while (startX <= rectangle.Right)
                        {
                            gr.DrawLine(histogramSettings.gridPen, startX, startY, startX, endY);

                            startX += (int)ww.XScale;
                        }

                        // First horizontal line: the first item price above the price at the
                        // rectangle top, or the highest price when the whole profile lies below
                        // the top.
                        var gridChartPrice = ww.PointsConverter.GetDataY(rectangle.Top);

                        if (valueAreaData[i].HighestPrice > gridChartPrice)
                        {
                            gridChartPrice = valueAreaData[i].DataItems.First(item => item.Price > gridChartPrice).Price;
                        }
                        else
                        {
                            gridChartPrice = valueAreaData[i].HighestPrice;
                        }

                        // Horizontal lines sit half a bar above each level, i.e. between levels,
                        // and step down one price step at a time until they pass one step below
                        // the lowest price or the rectangle bottom (screen Y grows downward).
                        int chartPriceScreenY = (int)Math.Round(this.GetChartPriceScreenY(gridChartPrice, ww, priceConverter, bottomY) - (barThickness / 2d));
                        int lastChartPriceScreenY = (int)Math.Min((int)Math.Round(this.GetChartPriceScreenY(valueAreaData[i].LowestPrice - tickSize, ww, priceConverter, bottomY) - (barThickness / 2d)), rectangle.Bottom);

                        var x = (int)Math.Max(ww.ClientRectangle.Left, rectangle.X);
                        var right = (int)Math.Min(ww.ClientRectangle.Right, rectangle.Right);

                        while (chartPriceScreenY <= lastChartPriceScreenY)
                        {
                            gr.DrawLine(histogramSettings.gridPen, x, chartPriceScreenY, right, chartPriceScreenY);

                            gridChartPrice -= tickSize;
                            chartPriceScreenY = (int)Math.Round(this.GetChartPriceScreenY(gridChartPrice, ww, priceConverter, bottomY) - (barThickness / 2d)) - 1;
                        }
                    }

                    // Items are walked in order; the merge logic below expects adjacent entries to
                    // be neighbouring price levels.
                    for (int j = 0; j < valueAreaData[i].DataItems.Length; j++)
                    {
                        int innerIndex = j;

                        VolumeDataItem dataItem = valueAreaData[i].DataItems[innerIndex];
                        var value = dataItem.Item.GetValue(histogramSettings.Field);
                        float chartPriceScreenY = (float)Math.Round(this.GetChartPriceScreenY(dataItem.Price, ww, priceConverter, bottomY));

                        // An item is emitted only when it is last, or when the next item's rounded
                        // Y differs both from this item's Y and from the last emitted row; the
                        // emitted item is the largest seen since then. E.g. A(Y100, 30), B(Y100,
                        // 80), C(Y101): A is skipped, and at B the next row 101 differs, so B (80)
                        // is drawn.
                        if (forceSolidBar)
                        {
                            if (value > highestItem)
                            {
                                highestItem = value;
                                highestItemIndex = innerIndex;
                            }

                            bool isLastItem = innerIndex >= valueAreaData[i].DataItems.Length - 1;

                            // intersect with next item
                            bool intersectWithNextItem = false;

                            if (float.IsNaN(lastProcessedChartPrice))
                            {
                                lastProcessedChartPrice = chartPriceScreenY;
                            }

                            if (!isLastItem)
                            {
                                var nextDataItem = valueAreaData[i].DataItems[innerIndex + 1];
                                float nextChartPriceScreenY = (float)Math.Round(this.GetChartPriceScreenY(nextDataItem.Price, ww, priceConverter, bottomY));
                                intersectWithNextItem = Math.Abs(nextChartPriceScreenY - lastProcessedChartPrice) >= 1 && nextChartPriceScreenY != chartPriceScreenY;
                            }

                            if (!isLastItem && !intersectWithNextItem)
                            {
                                continue;
                            }

                            // From here the merged item replaces the current one, so value-area
                            // and POC tests use its index and value.
                            innerIndex = highestItemIndex;

                            dataItem = valueAreaData[i].DataItems[innerIndex];
                            value = dataItem.Item.GetValue(histogramSettings.Field);
                            chartPriceScreenY = (float)Math.Round(this.GetChartPriceScreenY(dataItem.Price, ww, priceConverter, bottomY));

                            highestItem = double.MinValue;
                            highestItemIndex = int.MinValue;
                            lastProcessedChartPrice = chartPriceScreenY;
                        }

                        // Levels outside the client area or outside the histogram rectangle
                        // vertically are skipped without a bar or a label.
                        if (chartPriceScreenY < 0 || chartPriceScreenY > ww.ClientRectangle.Bottom)
                        {
                            continue;
                        }

                        if (chartPriceScreenY < rectangle.Y || chartPriceScreenY > rectangle.Bottom)
                        {
                            continue;
                        }

                        if (float.IsNaN(lastChartPrice))
                        {
                            lastChartPrice = chartPriceScreenY;
                        }

                        var text = this.GetText(dataItem.Item, histogramSettings.Field, histogramSettings.Position, symbol, formattedValueProvider);
                        // Bar length is proportional to the absolute value, e.g. value 125,
                        // maxItem 500 and width 200 give 50 px.
                        float percentBarLength = (float)(Math.Abs(value) * rectangle.Width / maxItem);
                        SizeF textSize = gr.MeasureString(text, totalInfoFont);

                        // The side line takes one pixel at the anchored edge, so the bar is
                        // shortened and shifted one pixel away from it.
                        if (histogramSettings.ShowSideLine)
                        {
                            percentBarLength--;
                        }

                        // Right histograms grow leftwards from rectangle.Right; Left histograms
                        // grow rightwards from rectangle.X.
                        if (histogramSettings.Position == HistogramPosition.Right)
                        {
                            this.barChartRectangle.X = rectangle.Right - percentBarLength;

                            if (histogramSettings.ShowSideLine)
                            {
                                this.barChartRectangle.X -= 1;
                            }
                        }
                        else
                        {
                            this.barChartRectangle.X = rectangle.X;

                            if (histogramSettings.ShowSideLine)
                            {
                                this.barChartRectangle.X += 1;
                            }
                        }

                        // Integer halving centers the bar on the level, e.g. Y 200 with thickness
                        // 12 gives top 194 and a 10 px bar.
                        this.barChartRectangle.Y = (int)Math.Round(chartPriceScreenY - (barThickness / 2));
                        this.priceTextRect.Y = this.barChartRectangle.Y;

                        this.barChartRectangle.Width = percentBarLength;
                        // Label width is the text plus 3 px padding on each side.
                        this.priceTextRect.Width = 3 + textSize.Width + 3;

                        // Outside labels sit beyond the bar end by LabelOffset; inside labels sit
                        // within it. With Hide, X keeps its previous value, but the label is never
                        // drawn.
                        if (histogramSettings.LabelPosition == LabelPosition.Right)
                        {
                            if (histogramSettings.LabelToBarPosition == LabelToBarPosition.Outside)
                            {
                                this.priceTextRect.X = this.barChartRectangle.Right + histogramSettings.LabelOffset;
                            }
                            else
                            {
                                this.priceTextRect.X = this.barChartRectangle.Right - this.priceTextRect.Width - histogramSettings.LabelOffset;
                            }
                        }
                        else if (histogramSettings.LabelPosition == LabelPosition.Left)
                        {
                            if (histogramSettings.LabelToBarPosition == LabelToBarPosition.Outside)
                            {
                                this.priceTextRect.X = this.barChartRectangle.X - this.priceTextRect.Width - histogramSettings.LabelOffset;
                            }
                            else
                            {
                                this.priceTextRect.X = this.barChartRectangle.Left + histogramSettings.LabelOffset;
                            }
                        }

                        // Inside labels wider than the histogram are pinned to rectangle.X;
                        // otherwise they are kept inside the bar. For Left histograms the bar
                        // start wins when the label is wider than the bar; for Right histograms
                        // the bar end wins, because the clamps run in the opposite order.
                        if (histogramSettings.LabelToBarPosition == LabelToBarPosition.Inside)
                        {
                            if (this.priceTextRect.Width > rectangle.Width)
                            {
                                this.priceTextRect.X = rectangle.X;
                            }
                            else if (histogramSettings.Position == HistogramPosition.Left)
                            {
                                if (this.priceTextRect.Right > this.barChartRectangle.Right)
                                {
                                    this.priceTextRect.X -= this.priceTextRect.Right - this.barChartRectangle.Right;
                                }

                                this.priceTextRect.X = Math.Max(this.barChartRectangle.X, this.priceTextRect.X);
                            }
                            else
                            {
                                this.priceTextRect.X = Math.Max(this.barChartRectangle.X, this.priceTextRect.X);

                                if (this.priceTextRect.Right > this.barChartRectangle.Right)
                                {
                                    this.priceTextRect.X -= this.priceTextRect.Right - this.barChartRectangle.Right;
                                }
                            }
                        }

                        // A bar starting past the right bound is skipped together with its label.
                        if (this.barChartRectangle.Left > maxBoundForDrawings)
                        {
                            continue;
                        }

                        // In the value area only by index range, and only when the view shows the
                        // area (FullView or AreaOnly).
                        bool inValueArea = innerIndex >= vaFromIndex && innerIndex <= vaToIndex && histogramSettings.ShowValueArea && (histogramSettings.ValueAreaView == VolumeProfileValueAreaView.FullView || histogramSettings.ValueAreaView == VolumeProfileValueAreaView.AreaOnly);
                        // POC tests use exact equality with the table maxima, so every level tied
                        // at the maximum counts, and a zero value never does; they are taken
                        // before a coloring mode replaces value below.
                        bool isMaxItem = value != 0 && Math.Abs(value).Equals(valueAreaData[i].MaxItem);
                        bool isMaxItem2 = value != 0 && Math.Abs(value).Equals(valueAreaData[i].MaxItem2);

                        Pen barPen;
                        Brush textBrush;
                        // Custom mode takes a per-price brush; without a func or with a null
                        // result it falls back to field-based colors. Both paths recolor a pen
                        // object from the settings in place.
                        if (histogramSettings.ColoringMode == VolumeProfileColoringMode.Custom)
                        {
                            var customBrush = getBrushFunc?.Invoke(dataItem.Price);
                            if (customBrush != null)
                            {
                                barPen = histogramSettings.CustomPen;
                                this.PrepareResultPens(inValueArea, customBrush.Color, histogramSettings, barPen, out textBrush);
                            }
                            else
                            {
                                this.PrepareResultPens(value, inValueArea, histogramSettings.Field, histogramSettings, out barPen, out textBrush);
                            }
                        }
                        else
                        {
                            // ByVolume, ByTrades and ByDelta color by that field's value instead
                            // of the displayed field; ByDataType and any other mode keep the
                            // displayed field.
                            VolumeAnalysisField field = histogramSettings.Field;
                            if (histogramSettings.ColoringMode != VolumeProfileColoringMode.ByDataType)
                            {
                                switch (histogramSettings.ColoringMode)
                                {
                                    case VolumeProfileColoringMode.ByVolume:
                                        field = VolumeAnalysisField.Volume;
                                        break;
                                    case VolumeProfileColoringMode.ByTrades:
                                        field = VolumeAnalysisField.Trades;
                                        break;
                                    case VolumeProfileColoringMode.ByDelta:
                                        field = VolumeAnalysisField.Delta;
                                        break;
                                }

                                value = dataItem.Item.GetValue(field);
                            }

                            this.PrepareResultPens(value, inValueArea, field, histogramSettings, out barPen, out textBrush);
                        }

                        // In DontChangeColor mode this block is skipped, so no bar, POC ray or
                        // intersection info is produced for the level, though the label below
                        // still is.
                        if (histogramSettings.ColoringMode != VolumeProfileColoringMode.DontChangeColor)
                        {
                            // POC ray, when it is not deferred to intersection: filled from the
                            // bar start to the right bound before the bar itself, plus a
                            // price-axis pointer.
                            if (isMaxItem && histogramSettings.HighlightMaxValue && histogramSettings.ShowPOCRay && !histogramSettings.DrawMaxValueUntilIntersection)
                            {
                                if (this.barChartRectangle.Height == 1)
                                {
                                    gr.DrawLine(histogramSettings.MaxBackPen, this.barChartRectangle.X, this.barChartRectangle.Y, maxBoundForDrawings, this.barChartRectangle.Y);
                                }
                                else
                                {
                                    gr.FillRectangle(histogramSettings.MaxBackPen.Brush, this.barChartRectangle.X, this.barChartRectangle.Y, maxBoundForDrawings - this.barChartRectangle.X, this.barChartRectangle.Height);
                                }

                                if (pointersCache != null)
                                {
                                    pointersCache.Add(new DrawPricePointer(DrawPricePointerTypeEnum.Indicator, dataItem.Price, histogramSettings.MaxBackBrush, null, symbol.FormatPrice(dataItem.Price)));
                                }
                            }

                            // Bars wholly left of the left bound are skipped (label included),
                            // except a highlighted POC with DrawMaxValueUntilIntersection; the
                            // rest are clipped, e.g. X -80 and width 100 with bound -50 become X
                            // -50 and width 70.
                            if (histogramSettings.Style == VolumeProfileStyle.Histogram)
                            {
                                if (this.barChartRectangle.Right < minimalBoundForDrawings && (!(histogramSettings.DrawMaxValueUntilIntersection & isMaxItem) || !histogramSettings.HighlightMaxValue))
                                {
                                    continue;
                                }
                                else
                                {
                                    if (this.barChartRectangle.Left < minimalBoundForDrawings)
                                    {
                                        this.barChartRectangle.Width -= minimalBoundForDrawings - this.barChartRectangle.X;
                                        this.barChartRectangle.X = minimalBoundForDrawings;
                                    }

                                    if (this.barChartRectangle.Right > maxBoundForDrawings)
                                    {
                                        this.barChartRectangle.Width -= (this.barChartRectangle.Right - maxBoundForDrawings);
                                    }
                                }
                            }

                            // Bars are painted only for the Histogram style; other styles reach
                            // just the label and value-area steps.
                            if (histogramSettings.Style == VolumeProfileStyle.Histogram)
                            {
                                bool isMaxValueLevel = isMaxItem && histogramSettings.HighlightMaxValue;

                                if (isMaxValueLevel)
                                {
                                    barPen = histogramSettings.MaxBackPen;
                                    textBrush = histogramSettings.MaxTextPen.Brush;

                                    // The POC is recorded with its bar rectangle for intersection
                                    // drawing, and its bar is still painted below.
                                    if (histogramSettings.DrawMaxValueUntilIntersection && profileIntersectionInfo != null)
                                    {
                                        profileIntersectionInfo.POC = new IntersectionInfo()
                                        {
                                            Rectangle = this.barChartRectangle,
                                            Price = dataItem.Price,
                                            Pen = barPen,
                                            Brush = histogramSettings.MaxBackBrush,
                                        };
                                    }
                                }

                                // A second POC is dropped when it deviates too far, e.g. MaxItem
                                // 500 and MaxItem2 400 give 20%, beyond a 15% limit, or when it
                                // lies too near the POC in raw symbol ticks, e.g. 100.00 and
                                // 100.50 with tick 0.25 give 2 ticks, under a minimum of 3.
                                bool anotherPOC = isMaxItem2 && histogramSettings.HighlightMaxValue2;

                                if (anotherPOC && histogramSettings.MaximumAllowedDeviationFromPOCPercent > 0 && 100 - (valueAreaData[i].MaxItem2 / valueAreaData[i].MaxItem * 100) > histogramSettings.MaximumAllowedDeviationFromPOCPercent)
                                {
                                    anotherPOC = false;
                                }

                                if (anotherPOC && histogramSettings.MinimumDeviationPOCTicks > 1 && Math.Abs(valueAreaData[i].DataItems[valueAreaData[i].MaxItemIndex].Price - valueAreaData[i].DataItems[valueAreaData[i].MaxItemIndex2].Price) / symbolTickSize < histogramSettings.MinimumDeviationPOCTicks)
                                {
                                    anotherPOC = false;
                                }

                                // On a level that is both, the second-POC colors win because they
                                // are assigned last.
                                if (anotherPOC)
                                {
                                    barPen = histogramSettings.MaxBackPen2;
                                    textBrush = histogramSettings.MaxTextPen2.Brush;
                                }

                                // onlyPOCDrawing suppresses bar fills and labels, while POC rays,
                                // intersection info and pointers are still produced.
                                if (!onlyPOCDrawing)
                                {
                                    // For the Ask field each plain level is split by buy-volume
                                    // percent, e.g. width 100 at 60% gives ask 60 and bid 40. The
                                    // ask part sits at the histogram's anchored edge and the bid
                                    // part toward the free end. POC levels take the single-color
                                    // branch.
                                    if (histogramSettings.Field == VolumeAnalysisField.Ask && !isMaxValueLevel && !anotherPOC)
                                    {
                                        if (histogramSettings.ShowProfile || (isMaxItem && histogramSettings.HighlightMaxValue) || (isMaxItem2 && histogramSettings.HighlightMaxValue2))
                                        {
                                            var ask = this.barChartRectangle.Width * (float)dataItem.Item.GetValue(VolumeAnalysisField.BuyVolumePercent) / 100;
                                            var bid = this.barChartRectangle.Width - ask;

                                            var leftForBid = histogramSettings.Position == HistogramPosition.Right ? bid : 0;
                                            var leftForAsk = histogramSettings.Position == HistogramPosition.Right ? ask : 0;

                                            // Outside the value area both parts fade to 30% of
                                            // their alpha.
                                            Color askColor = !inValueArea && histogramSettings.ShowValueArea ? this.AddAlpha(histogramSettings.PositiveColor, 0.3) : histogramSettings.PositiveColor;
                                            Color bidColor = !inValueArea && histogramSettings.ShowValueArea ? this.AddAlpha(histogramSettings.NegativeColor, 0.3) : histogramSettings.NegativeColor;

                                            if (this.barChartRectangle.Height == 1)
                                            {
                                                barPen.Color = askColor;
                                                gr.DrawLine(barPen, this.barChartRectangle.X + leftForBid, this.barChartRectangle.Y, this.barChartRectangle.X + ask + leftForBid, this.barChartRectangle.Y);

                                                barPen.Color = bidColor;
                                                gr.DrawLine(barPen, this.barChartRectangle.X + ask - leftForAsk, this.barChartRectangle.Y, this.barChartRectangle.Right - leftForAsk, this.barChartRectangle.Y);
                                            }
                                            else
                                            {
                                                barPen.Color = askColor;
                                                gr.FillRectangle(barPen.Brush, this.barChartRectangle.X + leftForBid, this.barChartRectangle.Y, ask, this.barChartRectangle.Height);

                                                barPen.Color = bidColor;
                                                gr.FillRectangle(barPen.Brush, this.barChartRectangle.X + ask - leftForAsk, this.barChartRectangle.Y, bid, this.barChartRectangle.Height);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (histogramSettings.ShowProfile || (isMaxItem && histogramSettings.HighlightMaxValue) || (isMaxItem2 && histogramSettings.HighlightMaxValue2))
                                        {
                                            if (this.barChartRectangle.Height == 1)
                                            {
                                                gr.DrawLine(barPen, this.barChartRectangle.X, this.barChartRectangle.Y, this.barChartRectangle.Right, this.barChartRectangle.Y);
                                            }
                                            else
                                            {
                                                gr.FillRectangle(barPen.Brush, this.barChartRectangle);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Labels are drawn only when the text is shorter than the label rectangle,
                        // so the forced 3 px thickness (label height 2) shows no labels.
                        if (histogramSettings.LabelPosition != LabelPosition.Hide && textSize.Height < this.priceTextRect.Height && !onlyPOCDrawing)
                        {
                            gr.FillRectangle(histogramSettings.LabelBackBrush, this.priceTextRect);
                            gr.DrawString(text, totalInfoFont, textBrush, this.priceTextRect, this.textCenterFormat);
                        }

                        // These values are kept past the loop for the value-area and side-line
                        // steps.
                        lastTextY = chartPriceScreenY;
                        this.totalTextRect = this.barChartRectangle;
                    }

                    // Borders are drawn only when the value area spans more than one index.
                    if (histogramSettings.ShowValueArea && vaFromIndex != vaToIndex)
                    {
                        float intersectionMinX = Math.Max(rectangle.X, minimalBoundForDrawings);
                        float intersectionMaxX = Math.Min(rectangle.Right, maxBoundForDrawings);
                        double valueAreaHighestPrice = valueAreaData[i].DataItems[vaToIndex].Price;
                        double valueAreaLowestPrice = valueAreaData[i].DataItems[vaFromIndex].Price;

                        var vahPositionY = (float)this.GetChartPriceScreenY(valueAreaHighestPrice, ww, priceConverter, bottomY);
                        var valPositionY = (float)this.GetChartPriceScreenY(valueAreaLowestPrice, ww, priceConverter, bottomY);

                        // For histogram-like styles the borders move half a bar outward, VAL below
                        // its bar and VAH above, using the last bar height, e.g. 10 gives 5 px.
                        if (histogramSettings.Style == VolumeProfileStyle.Histogram || histogramSettings.Style == VolumeProfileStyle.LineHistogram || histogramSettings.Style == VolumeProfileStyle.TransparentHistogram)
                        {
                            valPositionY += this.barChartRectangle.Height / 2;
                            vahPositionY -= this.barChartRectangle.Height / 2;

                            lastChartPrice += this.barChartRectangle.Height / 2;
                            lastTextY -= this.barChartRectangle.Height / 2;
                        }

                        // Borders only when the value area overlaps the rectangle vertically; each
                        // line is then checked separately against the bottom or top.
                        if (rectangle.Y < valPositionY && rectangle.Bottom > vahPositionY && histogramSettings.ShowValueAreaBorders)
                        {
                            if (valPositionY < rectangle.Bottom)
                            {
                                // With DrawVAUntilIntersection the border is returned as a 1 px
                                // rectangle spanning the last bar's X and width, instead of being
                                // drawn.
                                if (histogramSettings.DrawVAUntilIntersection && profileIntersectionInfo != null)
                                {
                                    profileIntersectionInfo.VAL = new IntersectionInfo()
                                    {
                                        Rectangle = new RectangleF(this.barChartRectangle.Location.X, valPositionY, this.barChartRectangle.Width, 1),
                                        Price = valueAreaLowestPrice,
                                        Pen = histogramSettings.ValueAreaBordersPen,
                                    };
                                }
                                else
                                {
                                    // Rays run to the right bound and add a price-axis pointer;
                                    // plain borders stay within the histogram width.
                                    if (histogramSettings.ShowVARays)
                                    {
                                        gr.DrawLine(histogramSettings.ValueAreaBordersPen, intersectionMinX, valPositionY, maxBoundForDrawings, valPositionY);

                                        if (pointersCache != null)
                                        {
                                            pointersCache.Add(new DrawPricePointer(DrawPricePointerTypeEnum.Indicator, valueAreaLowestPrice, histogramSettings.ValueAreaSolidBrush, null, symbol.FormatPrice(valueAreaLowestPrice)));
                                        }
                                    }
                                    else
                                    {
                                        gr.DrawLine(histogramSettings.ValueAreaBordersPen, intersectionMinX, valPositionY, intersectionMaxX, valPositionY);
                                    }
                                }
                            }

                            if (vahPositionY > rectangle.Top)
                            {
                                if (histogramSettings.DrawVAUntilIntersection && profileIntersectionInfo != null)
                                {
                                    profileIntersectionInfo.VAH = new IntersectionInfo()
                                    {
                                        Rectangle = new RectangleF(this.barChartRectangle.Location.X, vahPositionY, this.barChartRectangle.Width, 1),
                                        Price = valueAreaHighestPrice,
                                        Pen = histogramSettings.ValueAreaBordersPen,
                                    };
                                }
                                else
                                {
                                    if (histogramSettings.ShowVARays)
                                    {
                                        gr.DrawLine(histogramSettings.ValueAreaBordersPen, intersectionMinX, vahPositionY, maxBoundForDrawings, vahPositionY);

                                        if (pointersCache != null)
                                        {
                                            pointersCache.Add(new DrawPricePointer(DrawPricePointerTypeEnum.Indicator, valueAreaHighestPrice, histogramSettings.ValueAreaSolidBrush, null, symbol.FormatPrice(valueAreaHighestPrice)));
                                        }
                                    }
                                    else
                                    {
                                        gr.DrawLine(histogramSettings.ValueAreaBordersPen, intersectionMinX, vahPositionY, intersectionMaxX, vahPositionY);
                                    }
                                }
                            }
                        }
                    }

                    if (histogramSettings.ShowSideLine || histogramSettings.ShowTotalInfo)
                    {
                        // Side line and total color follow the coloring mode; for delta the sign
                        // of the table total picks the pen.
                        var pen = this.CalculateVolumeAnalysisTotalLevelsColor(histogramSettings, valueAreaData[i].Total);

                        // The side line sits at the anchored edge; when that edge is outside the
                        // bounds, this histogram's side line and total are skipped.
                        float x = histogramSettings.Position == HistogramPosition.Left ? rectangle.Left : rectangle.Right;

                        if (x < minimalBoundForDrawings || x > maxBoundForDrawings)
                        {
                            continue;
                        }

                        // The line spans from the top of the highest bar to the bottom of the
                        // lowest, inset 1 px. The top is clamped to 0, and a top below the client
                        // area or rectangle skips the step.
                        float highestItemsScreenY = (float)this.GetChartPriceScreenY(valueAreaData[i].HighestPrice, ww, priceConverter, bottomY) - (barThickness / 2) + 1;
                        float lowestItemScreenY = (float)this.GetChartPriceScreenY(valueAreaData[i].LowestPrice, ww, priceConverter, bottomY) + (barThickness / 2) - 1;

                        if (highestItemsScreenY < 0)
                        {
                            highestItemsScreenY = 0;
                        }
                        else if (highestItemsScreenY > ww.ClientRectangle.Bottom || highestItemsScreenY > rectangle.Bottom)
                        {
                            // don't draw profile
                            continue;
                        }

                        var maxY = Math.Min(ww.ClientRectangle.Bottom, rectangle.Bottom);
                        if (lowestItemScreenY > maxY)
                        {
                            lowestItemScreenY = maxY;
                        }

                        if (histogramSettings.ShowSideLine)
                        {
                            if (lowestItemScreenY > 0 && histogramSettings.ShowProfile)
                            {
                                // The side line also needs ShowProfile and a bottom below Y 0.
                                gr.DrawLine(pen, x, highestItemsScreenY, x, lowestItemScreenY);
                            }
                        }

                        if (histogramSettings.ShowTotalInfo)
                        {
                            // Text is an optional localized data-type label with "Total: ",
                            // followed by the formatted table total.
                            var totalInfoText = string.Empty;

                            Font totalFont = histogramSettings.TotalFont ?? this.defaultTotalFont;

                            if (histogramSettings.ShowDataTypeLabel)
                            {
                                totalInfoText = VolumeAnalysisUtils.GetLocalized(histogramSettings.Field, default(SymbolVolumeType)) + $"{TOTAL}";
                            }

                            totalInfoText += VolumeAnalysisUtils.FormatValue(valueAreaData[i].Total, histogramSettings.Field, symbol, formattedValueProvider);

                            SizeF textSize = gr.MeasureString(totalInfoText, totalFont);

                            // The box is the text plus 5 px on each side, placed 1 px below the
                            // profile bottom and extending leftwards from x for Right histograms.
                            this.totalInfoDrawingRectangle.Width = textSize.Width + (2 * 5);
                            this.totalInfoDrawingRectangle.Height = textSize.Height + (2 * 5);
                            this.totalInfoDrawingRectangle.Y = (int)lowestItemScreenY + 1;
                            this.totalInfoDrawingRectangle.X = histogramSettings.Position == HistogramPosition.Left ? x : x - this.totalInfoDrawingRectangle.Width;

                            Color totalFontColor = histogramSettings.UseCustomTotalFontColor ? histogramSettings.TotalFontColor : pen.Color;

                            // Draw background rectangle with rounded corners
                            DrawHelper.DrawRoundedRectangle(gr, Rectangle.Round(this.totalInfoDrawingRectangle), 10, totalInfoText, histogramSettings.LabelBackBrush, totalFontColor, null, false, this.alignCenterFormat, totalFont, false, false, 2);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends drawing for this call and is logged rather than rethrown;
                // whatever was already drawn stays.
                Core.Instance.Loggers.Log(e);
            }
            finally
            {
                gr.SmoothingMode = prevSmoothingMode;
            }
        }

        /// <summary>
        /// For the Ask field the label shows both percentages, bid first for Left and ask first for
        /// Right; any other position gives an empty string. Other fields show their single
        /// formatted value.
        /// </summary>
        private string GetText(VolumeAnalysisItem dataItem, VolumeAnalysisField field, HistogramPosition histogramPosition, Symbol symbol, IFormattedValueProvider formattedValueProvider)
        {
            if (field == VolumeAnalysisField.Ask)
            {
                var value1 = dataItem.GetValue(VolumeAnalysisField.BidPercent);
                var value2 = dataItem.GetValue(VolumeAnalysisField.AskPercent);

                string value1Str = VolumeAnalysisUtils.FormatValue(value1, VolumeAnalysisField.BidPercent, symbol, formattedValueProvider);
                string value2Str = VolumeAnalysisUtils.FormatValue(value2, VolumeAnalysisField.AskPercent, symbol, formattedValueProvider);

                if (histogramPosition == HistogramPosition.Left)
                {
                    return $"{value1Str}{PROFILE_VALUE_DELIMITER}{value2Str}";
                }
                else if (histogramPosition == HistogramPosition.Right)
                {
                    return $"{value2Str}{PROFILE_VALUE_DELIMITER}{value1Str}";
                }
            }
            else
            {
                var value1 = dataItem.GetValue(field);

                return VolumeAnalysisUtils.FormatValue(value1, field, symbol, formattedValueProvider);
            }

            return string.Empty;
        }

        /// <summary>
        /// Applies the series converter (e.g. log) when one is given, then maps the result to
        /// screen Y against the bottom reference.
        /// </summary>
        private double GetChartPriceScreenY(double chartPrice, ChartWindow ww, ChartSeriesDataConverter priceConverter, int bottomY)
        {
            var convertedChartPrice = chartPrice;

            if (priceConverter != null)
            {
                convertedChartPrice = priceConverter.Calculate(chartPrice);
            }

            return ww.PointsConverter.GetScreenYFast(convertedChartPrice, bottomY);
        }

        /// <summary>
        /// Picks the bar color by field group: TradeColor for trades, VolumeColor for volume and
        /// special fields, and the negative or positive color by sign for delta. Any other group
        /// leaves Color.Empty. The pen handed back is always the settings' CustomPen, recolored in
        /// place.
        /// </summary>
        private void PrepareResultPens(double value, bool isInValueArea, VolumeAnalysisField field, VolumeProfileHistogramSettings histogramSettings, out Pen barPen, out Brush textBrush)
        {
            var volumeAnalysisResultItemFieldType = VolumeAnalysisUtils.GetGroup(field);

            barPen = histogramSettings.CustomPen;

            Color barColor = Color.Empty;

            if (volumeAnalysisResultItemFieldType == VolumeAnalysisResultItemFieldTypeGroup.Trade)
            {
                barColor = histogramSettings.TradeColor;
            }
            else if (volumeAnalysisResultItemFieldType == VolumeAnalysisResultItemFieldTypeGroup.Volume || volumeAnalysisResultItemFieldType == VolumeAnalysisResultItemFieldTypeGroup.Special)
            {
                barColor = histogramSettings.VolumeColor;
            }
            else if (volumeAnalysisResultItemFieldType == VolumeAnalysisResultItemFieldTypeGroup.Delta)
            {
                if (value < 0)
                {
                    barColor = histogramSettings.NegativeColor;
                }
                else
                {
                    barColor = histogramSettings.PositiveColor;
                }
            }

            this.PrepareResultPens(isInValueArea, barColor, histogramSettings, barPen, out textBrush);
        }

        /// <summary>
        /// Mutates the given pen's width and color in place, so the caller must draw with it before
        /// the next level recolors it. Levels outside a shown value area return early with width 1:
        /// Shadow cuts alpha to 30%, e.g. 255 becomes 76; CustomColor swaps both colors; other
        /// modes keep the color. All remaining levels get width 2 in the Line and LineHistogram
        /// styles.
        /// </summary>
        private void PrepareResultPens(bool isInValueArea, Color barColor, VolumeProfileHistogramSettings histogramSettings, Pen barPen, out Brush textBrush)
        {
            textBrush = histogramSettings.FontBrush;

            barPen.Width = 1;
            barPen.Color = barColor;

            if (histogramSettings.ValueAreaView == VolumeProfileValueAreaView.FullView || histogramSettings.ValueAreaView == VolumeProfileValueAreaView.AreaOnly)
            {
                if (!isInValueArea)
                {
                    if (histogramSettings.OutOfValueAreaColoringMode == VolumeProfileOutOfValueAreaColoringMode.Shadow)
                    {
                        if (histogramSettings.Style == VolumeProfileStyle.Line || histogramSettings.Style == VolumeProfileStyle.LineHistogram)
                        {
                            barPen.Width = 1;
                        }

                        barPen.Color = Color.FromArgb((int)(barColor.A * 0.3), barPen.Color);
                        return;
                    }
                    else if (histogramSettings.OutOfValueAreaColoringMode == VolumeProfileOutOfValueAreaColoringMode.CustomColor)
                    {
                        barPen.Color = histogramSettings.OutOfValueAreaCustomBackColor.Color;
                        textBrush = histogramSettings.OutOfValueAreaCustomTextColor.Brush;
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            if (histogramSettings.Style == VolumeProfileStyle.Line || histogramSettings.Style == VolumeProfileStyle.LineHistogram)
            {
                barPen.Width = 2;
            }
        }

        /// <summary>
        /// Scales the existing alpha rather than setting it, truncating, e.g. A 200 at 0.3 gives
        /// 60.
        /// </summary>
        private Color AddAlpha(Color color, double newAlphaPercentValue)
        {
            return Color.FromArgb((int)(color.A * newAlphaPercentValue), color);
        }

        /// <summary>
        /// ByDataType chooses by the field's group, with a zero delta counting as positive;
        /// ByVolume, ByTrades, ByDelta and Custom map to fixed pens; any other mode falls back to
        /// VolumePen.
        /// </summary>
        private Pen CalculateVolumeAnalysisTotalLevelsColor(VolumeProfileHistogramSettings histogramSettings, double delta)
        {
            VolumeProfileColoringMode coloringMode = histogramSettings.ColoringMode;

            switch (coloringMode)
            {
                case VolumeProfileColoringMode.ByDataType:

                    var resultItemField = VolumeAnalysisUtils.GetGroup(histogramSettings.Field);

                    if (resultItemField == VolumeAnalysisResultItemFieldTypeGroup.Trade)
                    {
                        return histogramSettings.TradePen;
                    }
                    else if (resultItemField == VolumeAnalysisResultItemFieldTypeGroup.Delta)
                    {
                        if (delta >= 0)
                        {
                            return histogramSettings.PositivePen;
                        }
                        else
                        {
                            return histogramSettings.NegativPen;
                        }
                    }
                    else
                    {
                        return histogramSettings.VolumePen;
                    }

                case VolumeProfileColoringMode.ByVolume:
                    return histogramSettings.VolumePen;
                case VolumeProfileColoringMode.ByTrades:
                    return histogramSettings.TradePen;
                case VolumeProfileColoringMode.ByDelta:
                    return histogramSettings.DeltaDefaultPen;
                case VolumeProfileColoringMode.Custom:
                    return histogramSettings.CustomPen;
                default:
                    return histogramSettings.VolumePen;
            }
        }
    }
}
