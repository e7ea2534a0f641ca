/*
 * Draws a strip docked under the chart: each visible bar gets a column of cells, with one row per
 * enabled volume analysis field, and a header of field labels sits to the right of the cells. Draw
 * walks the screen cache from the newest bar to the oldest. GetMinMaxes finds each field's range
 * over those bars, and GetTextAndBrushStyle turns each value into text and a background whose
 * alpha scales with where the value falls in that range. ColumnsSettings is the shared state that
 * drives everything: its enumeration order sets row order in both Draw and DrawHeder. The settings
 * setter, the context menu commands and the priority dialog callback all write into it, and
 * reordering rebuilds it by SortIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.PresentationLayer.Renderers.Chart.Extensions;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Implements the dockable renderer contract through Docking, Size and Rectangle, and the
    /// lifetime contract through IsAlive, which only Dispose turns false.
    /// </summary>
    public class ChartBarStatisticRenderer : VolumeAnalysisBaseRenderer, IChartDockableRenderer, ILifeless
    {
        public const string RENDERER_NAME = "Time statistics";

        /// <summary>
        /// These colour properties read and write the colour of the existing brushes and pens.
        /// Theme and settings changes therefore show on the next Draw without creating new GDI
        /// objects.
        /// </summary>
        private Color FontColor { get { return _fontBrush.Color; } set { _fontBrush.Color = value; } }
        private Color GridColor { get { return _gridPen.Color; } set { _gridPen.Color = value; } }
        private Color HoverLineColor { get { return _hoverLine.Color; } set { _hoverLine.Color = value; } }

        private Color HeaderFontColor { get { return _headerFontBrush.Color; } set { _headerFontBrush.Color = value; } }
        private Color HoveredHeaderFontColor { get { return _headerHoveredFontBrush.Color; } set { _headerHoveredFontBrush.Color = value; } }
        private Color HeaderGridColor { get { return _headerGridPen.Color; } set { _headerGridPen.Color = value; } }
        private Color HeaderBackColor { get { return _headerBackBrush.Color; } set { _headerBackBrush.Color = value; } }
        private Color DefaultCellColor { get { return _defaultBackBrush.Color; } set { _defaultBackBrush.Color = value; } }

        /// <summary>
        /// These four highlight colours hold the theme defaults or the user's picks. They reach the
        /// columns only through SetColumnHighlightColorByGroup. The second one feeds the Trade
        /// group.
        /// </summary>
        private Color _defaultPositiveHighlightColor;
        private Color _negativeHighlightColorColor;
        private Color _deltaPositiveColor;
        private Color _deltaNegativeColor;

        private readonly SolidBrush _fontBrush = new SolidBrush(Color.Empty);
        private readonly System.Drawing.Pen _gridPen = Utils.ProcessPen(Color.Empty, 1, LineStyle.Solid);
        private readonly System.Drawing.Pen _hoverLine = Utils.ProcessPen(Color.Empty, 1, LineStyle.Solid);
        private readonly SolidBrush _headerFontBrush = new SolidBrush(Color.Empty);
        private readonly SolidBrush _headerHoveredFontBrush = new SolidBrush(Color.Empty);
        private readonly System.Drawing.Pen _headerGridPen = Utils.ProcessPen(Color.Empty, 1, LineStyle.Solid);
        private System.Drawing.SolidBrush _headerBackBrush = new SolidBrush(Color.Empty);
        private System.Drawing.SolidBrush _defaultBackBrush = new SolidBrush(Color.Empty);

        /// <summary>
        /// This placeholder replaces a formatted value that is wider than its cell, and Draw
        /// measures it to get the row text height.
        /// </summary>
        private const string _dotsString = "...";
        private System.Drawing.Font _font;
        public IDictionary<VolumeAnalysisField, ChartBarStatisticRendererColumnSettings> ColumnsSettings { get; set; }
        /// <summary>
        /// Covers the cells plus the header and is recomputed on each successful Draw.
        /// GetContextMenu hit-tests against it, so before the first draw it is empty and the base
        /// menu is used.
        /// </summary>
        private Rectangle _cellsRectangle;
        /// <summary>
        /// Measured text line height from the last Draw. It stays 0 until then, so Size reports a
        /// height of 0 before anything is drawn.
        /// </summary>
        private float _cellHeight = 0;

        private StringFormat _localStringFromat;
        /// <summary>
        /// The volume type the labels were last localized for; Draw compares it with the symbol's
        /// current type to know when to re-localize.
        /// </summary>
        private SymbolVolumeType volumeType = SymbolVolumeType.NOT_INITIALIZED;
        /// <summary>
        /// Recounted on every access by scanning the dictionary, so it always reflects the current
        /// Visible flags.
        /// </summary>
        private int VisibleColumnsCount { get { return ColumnsSettings.Where(pair => pair.Value.Visible).Count(); } }

        /// <summary>
        /// The setter rebuilds the string format from the alignment. Assign through the property,
        /// because writing the field alone would leave the drawn alignment stale.
        /// </summary>
        private NativeAlignment CellTextAligment { get => _cellTextAligment; set { _cellTextAligment = value; _localStringFromat = Utils.GetStringFormatFromDataGridViewContentAlignment(_cellTextAligment); } }
        private NativeAlignment _cellTextAligment = NativeAlignment.Right;

        private Rectangle _rectangle;
        private bool isAlive = true;
        /// <summary>
        /// Order matters here: ThemeChanged runs while ColumnsSettings is still null, so its group
        /// colour calls return early, and BuildSettings applies those colours afterwards.
        /// </summary>
        public ChartBarStatisticRenderer(Chart chart)
            : base(chart)
        {
            Visible = false;

            ThemeChanged(true);
            BuildSettings();
            CellTextAligment = NativeAlignment.Right;

            Localize();
        }

        /// <summary>
        /// Creates one hidden entry for every field that VolumeAnalysisUtils returns, then switches
        /// on six default rows. The indexers below throw KeyNotFoundException if that field list
        /// ever lacks one of the named fields.
        /// </summary>
        private void BuildSettings()
        {
            ColumnsSettings = new Dictionary<VolumeAnalysisField, ChartBarStatisticRendererColumnSettings>();
            var fields = VolumeAnalysisUtils.VolumeAnalysisResultItemFieldTypes(true, true, false, true);
            for (int i = 0; i < fields.Length; i++)
                ColumnsSettings[fields [i]] = new ChartBarStatisticRendererColumnSettings { Visible = false };
            ColumnsSettings[VolumeAnalysisField.Trades].Visible = true;
            ColumnsSettings[VolumeAnalysisField.Volume].Visible = true;
            ColumnsSettings[VolumeAnalysisField.TotalTrades].Visible = true;
            ColumnsSettings[VolumeAnalysisField.Delta].Visible = true;


            ColumnsSettings[VolumeAnalysisField.BuyVolume].Visible = true;
            // Columns with this flag shade positive and negative values separately, splitting the
            // range at zero.
            ColumnsSettings[VolumeAnalysisField.BuyVolume].UseNegativeHightLight = true;

            ColumnsSettings[VolumeAnalysisField.SellVolume].Visible = true;
            ColumnsSettings[VolumeAnalysisField.SellVolume].UseNegativeHightLight = true;

            ColumnsSettings[VolumeAnalysisField.BuyTrades].UseNegativeHightLight = true;
            ColumnsSettings[VolumeAnalysisField.SellTrades].UseNegativeHightLight = true;

            ColumnsSettings[VolumeAnalysisField.BuyDelta].UseNegativeHightLight = true;
            ColumnsSettings[VolumeAnalysisField.SellDelta].UseNegativeHightLight = true;

            // The highlight colours are applied here because the earlier ThemeChanged call in the
            // constructor found no columns to colour.
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Volume, _defaultPositiveHighlightColor);
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Trade, _negativeHighlightColorColor);
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Delta, _deltaPositiveColor, _deltaNegativeColor);
        }





        /// <summary>
        /// Draws nothing when hidden or when there is no symbol or series. Otherwise it fills the
        /// cells under the bars, marks the hovered row with two lines and finally draws the header
        /// to the right of the cells.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!Visible || chart.MainCashItemSeries == null || chart.Model.Symbol == null)
                return;

            // The labels depend on the symbol's volume type, so a symbol change with a different
            // type triggers fresh localization before drawing.
            if (volumeType != chart.Model.Symbol.VolumeType)
                Localize();

            var series = chart.MainCashItemSeries;
            var parameters = (ChartRendererDrawingAdvancedParams)advParams;

            var sizef = gr.MeasureString(_dotsString, _font);
            // Stored so GetPreferredSize can ask the layout for rows tall enough to hold one line
            // of text.
            _cellHeight = sizef.Height;

            // Rectangle is a struct, so growing this copy by two pixels affects only the clip and
            // the row split here, never the stored layout area.
            var rect = Rectangle;
            rect.Height += 2;

            // Volume-based aggregation gets a warning message and an early return. No cells or
            // header are drawn, and _cellsRectangle keeps its previous value.
            if (chart.Model.Aggregation is HistoryAggregationVolume)
            {
                gr.DrawString(loc._(VolumeAnalysisExtensions.VALUES_NOT_SUPPORTED_FOR_AGGREGATION), _font, new SolidBrush(Application.Instance.Themes.SelectedTheme.WarningColor), Rectangle, _localStringFromat);
                return;
            }

            var cashItemsCacheStorage = series.ChartScreenData;

            // Clipping keeps the partly visible leftmost column and hover lines inside the strip.
            gr.SetClip(rect);

            float actualHeight = 0;
            int hoveredRow = -1;
            int visibleColumnsCount = VisibleColumnsCount;
            // Rows share the height equally. For example, a 92 pixel rect with 4 visible rows
            // gives 23 pixels per row. With no visible rows, actualHeight stays 0 and nothing is
            // drawn.
            if (visibleColumnsCount != 0)
                actualHeight = rect.Height / (float)visibleColumnsCount;

            try
            {
                // XScale is the width of one bar in pixels. The first cell starts one bar width
                // left of the right edge: with Right 800 and XScale 10, the newest bar spans 790
                // to 800 and the next spans 780 to 790.
                var xScale = (float)window.XScale;
                var cashItemRight = rect.Right - xScale;

                Dictionary<VolumeAnalysisField, MinMax> minMax = GetMinMaxes(cashItemsCacheStorage);

                var timeAggregation = chart.Model?.Aggregation as HistoryAggregationTime;
                // Any non-time aggregation counts as intraday here, so only day-or-longer time
                // periods skip the session filter.
                var isIntradayAggregation = timeAggregation == null || timeAggregation.Period.BasePeriod < BasePeriod.Day;

                // The x step sits in the loop header, so the continue below still moves left and
                // keeps every column aligned with its bar.
                for (int i = cashItemsCacheStorage.Count - 1; i >= 0; cashItemRight -= xScale, i--)
                {
                    var volumeItem = cashItemsCacheStorage[i].volumeAnalysisData;

                    var cashItemRectangle = new RectangleF(cashItemRight, 0, xScale, actualHeight);
                    int counter = 0;

                    if (isIntradayAggregation && chart?.Model?.SessionsContainer != null)
                    {
                        // A bar whose start and end both fall outside the sessions is left blank,
                        // but its slot is still consumed.
                        if (!chart.Model.SessionsContainer.ContainsDate(cashItemsCacheStorage[i].Time) && !chart.Model.SessionsContainer.ContainsDate(cashItemsCacheStorage[i].TimeRight))
                            continue;
                    }

                    foreach (var key in ColumnsSettings.Keys)
                    {
                        if (ColumnsSettings[key].Visible)
                        {
                            // counter counts only visible fields, so rows pack together without
                            // gaps for hidden fields.
                            cashItemRectangle.Y = rect.Top + counter * actualHeight;

                            // A cursor exactly on a shared border matches both rows, and the later
                            // row wins because it is tested last.
                            if (cashItemRectangle.Top <= chart.CursorPosition.Y && cashItemRectangle.Bottom >= chart.CursorPosition.Y)
                                hoveredRow = counter;

                            counter++;

                            // Bars without volume analysis data get only their grid border, with
                            // no background or text.
                            if (volumeItem != null)
                            {
                                gr.FillRectangle(_defaultBackBrush, cashItemRectangle.X, cashItemRectangle.Y, cashItemRectangle.Width, cashItemRectangle.Height);

                                var style = GetTextAndBrushStyle(volumeItem, cashItemsCacheStorage[i].HistoryItem, key, gr, cashItemRectangle.Width, minMax);

                                if (style.backgroundBrush != null)
                                {
                                    gr.FillRectangle(style.backgroundBrush, cashItemRectangle.X, cashItemRectangle.Y, cashItemRectangle.Width, cashItemRectangle.Height);
                                    // GetTextAndBrushStyle creates a new brush for every shaded
                                    // cell, so it is disposed right after use.
                                    style.backgroundBrush.Dispose();
                                }

                                // Text appears only when a bar is wider than 25 pixels, and grid
                                // borders only when it is wider than 4; narrower bars show just
                                // the shading.
                                if (window.XScale > 25)
                                    gr.DrawString(style.content, _font, _fontBrush, cashItemRectangle, _localStringFromat);
                            }

                            if (window.XScale > 4)
                                gr.DrawRectangle(_gridPen, cashItemRectangle.X, cashItemRectangle.Y, cashItemRectangle.Width, cashItemRectangle.Height);
                        }
                    }
                }

                if (hoveredRow != -1)
                {
                    var hoverTopLine = rect.Top + hoveredRow * actualHeight;
                    var hoverBottomLine = hoverTopLine + actualHeight;

                    // The bottom line is pulled one pixel inside rect so the clip does not hide it
                    // on the last row.
                    if (hoverBottomLine >= rect.Bottom)
                        hoverBottomLine = rect.Bottom - 1;

                    gr.DrawLine(_hoverLine, rect.X, hoverTopLine, rect.Right, hoverTopLine);
                    gr.DrawLine(_hoverLine, rect.X, hoverBottomLine, rect.Right, hoverBottomLine);
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are logged rather than thrown, and the finally block always
                // removes the clip so the header can draw outside the cell area.
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                gr.ResetClip();
            }

            // The header width comes from the chart layout. _cellsRectangle is widened by it so
            // right-clicks on the header also open this renderer's menu.
            var hederWidth = parameters.LayoutInfo.PreferredWidthScales;
            _cellsRectangle = new Rectangle(rect.Left, rect.Top, rect.Width + hederWidth, rect.Height);

            DrawHeder(gr, rect.Right, rect.Top, rect.Bottom, hederWidth, actualHeight, hoveredRow);
        }

        /// <summary>
        /// Builds each field's minimum and maximum from the Total values of every on-screen bar
        /// that has data, for all fields including hidden ones. For example, values 3, 7 and 5 give
        /// Min 3 and Max 7. A field gets no entry when no bar has data, and the lookups skip
        /// shading in that case.
        /// </summary>
        private Dictionary<VolumeAnalysisField, MinMax> GetMinMaxes(ChartCashItemSeriesCacheScreenDataStorage cashItems)
        {
            var results = new Dictionary<VolumeAnalysisField, MinMax>();

            for (int i = 0; i < cashItems.Count; i++)
            {
                if (cashItems[i].volumeAnalysisData == null)
                    continue;

                double value = 0;
                foreach (var field in ColumnsSettings.Keys)
                {
                    value = cashItems[i].volumeAnalysisData.Total.GetValue(field);

                    if (!results.ContainsKey(field))
                    {
                        results[field] = new MinMax();
                        results[field].Min = value;
                        results[field].Max = value;
                    }
                    else
                    {
                        results[field].Min = Math.Min(results[field].Min, value);
                        results[field].Max = Math.Max(results[field].Max, value);
                    }
                }
            }

            return results;
        }

        public override bool StoreSettingsManually { get => true; }

        /// <summary>
        /// Left clicks, a hidden renderer and clicks outside the cells and header all fall back to
        /// the base menu. Otherwise the menu holds the dialog entry, a separator and one visibility
        /// toggle command per field, in dictionary order.
        /// </summary>
        public override NativeContextMenu GetContextMenu(NativeMouseEventArgs e, ChartBase chart)
        {
            if (e.Button == NativeMouseButton.Left)
                return base.GetContextMenu(e, chart);

            if (!Visible)
                return base.GetContextMenu(e, chart);

            if (!_cellsRectangle.Contains(e.Location))
                return base.GetContextMenu(e, chart);
            var res = new NativeContextMenu();

            var menuItem = new NativeMenuItem
            {
                Text = "Open window",
                Enabled = true,
                Visible = true,
                Action = (s) => ShowSettingsDialog(s),
            };

            res.Items.Add(menuItem);
            res.Items.Add(new NativeMenuSeparator());

            foreach (var pair in ColumnsSettings)
                res.Items.Add(new SetBarStatisticsColumnVisibilityChartCommand(this, pair.Key).ToNativeMenuItem(this.chart.CommandProcessor));

            return res;
        }
        /// <summary>
        /// The value must be a boxed double for the cast to succeed. If the formatted text is wider
        /// than the cell, the dots placeholder is returned instead.
        /// </summary>
        private string GetColumnContentByColumnTypeAndGraphics(object value, VolumeAnalysisField fieldType, Graphics gr, float availableWidth)
        {
            var res = VolumeAnalysisUtils.GetContentByValueType((double)value, fieldType, chart.Model.Symbol, chart.FormattedValueProvider);

            if (gr.MeasureString(res, _font).Width <= availableWidth)
                return res;
            else
                return _dotsString;
        }
        /// <summary>
        /// Open interest is read from the history item and every other field from the bar's Total.
        /// The background alpha is the colour's alpha times the value's position in the range.
        /// Example: alpha 127, Min 10, Max 50 and value 30 give a ratio of 0.5, and 63.5 rounds to
        /// 64.
        /// </summary>
        private (string content, Brush backgroundBrush) GetTextAndBrushStyle(VolumeAnalysisData item, IHistoryItem historyItem, VolumeAnalysisField fieldType, Graphics gr, float availableWidth, Dictionary<VolumeAnalysisField, MinMax> minMax)
        {
            var res = (content: string.Empty, backgroundBrush: (Brush)null);

            var value = fieldType == VolumeAnalysisField.OpenInterest ? historyItem[PriceType.OpenInterest] : item.Total.GetValue(fieldType);

            res.content = GetColumnContentByColumnTypeAndGraphics(value, fieldType, gr, availableWidth);

            if (minMax.ContainsKey(fieldType))
            {
                var min = minMax[fieldType].Min;
                var max = minMax[fieldType].Max;

                // A flat range (all on-screen values equal) gets no background, which avoids
                // dividing by zero.
                if (max != min)
                {
                    Color color = Color.Empty;
                    // Without the negative flag, the positive colour is used. Negative values then
                    // take the second formula, so they shade strongest at the minimum: with Min
                    // -20, Max 20 and value -20, the ratio is 0 and the full alpha is used.
                    if (!ColumnsSettings[fieldType].UseNegativeHightLight)
                        color = ColumnsSettings[fieldType].PositiveHighlightColor;
                    else
                    {
                        // Split columns measure positive values from 0 up to Max and negative
                        // values from Min up to 0. With Min -40 and value -10, the ratio is 0.75,
                        // giving 127 × 0.25 = 31.75, which rounds to 32. A value of exactly 0
                        // keeps Color.Empty, so its brush is fully transparent.
                        if (value > 0)
                        {
                            min = 0;
                            color = ColumnsSettings[fieldType].PositiveHighlightColor;
                        }
                        else if (value < 0)
                        {
                            max = 0;
                            color = ColumnsSettings[fieldType].NegativeHighlightColor;
                        }
                    }

                    // Checked again because moving Min or Max to zero changes the range used in
                    // the division.
                    if (max != min)
                    {
                        var alpha = value >= 0 ? (int)Math.Round(color.A * ((value - min) / (max - min)), 0) :
                            (int)Math.Round(color.A * (1 - ((value - min) / (max - min))), 0);

                        // Color.FromArgb throws outside 0 to 255, so a ratio outside 0 to 1, as
                        // happens when a value lies outside the measured range, is clamped here.
                        if (alpha > 255)
                            alpha = 255;
                        else if (alpha < 0)
                            alpha = 0;

                        res.backgroundBrush = new SolidBrush(Color.FromArgb(alpha, color));
                    }
                }
            }

            return res;
        }
        /// <summary>
        /// Sets both colours on every column whose field belongs to the group. The negative colour
        /// defaults to Color.Empty, whose alpha is 0, so negative shading in the Volume and Trade
        /// groups is transparent. The null guard covers the constructor calling ThemeChanged before
        /// BuildSettings.
        /// </summary>
        private void SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup group, Color positiveHighlightColor, Color negativeHighlightColor = default)
        {
            if (ColumnsSettings == null)
                return;

            foreach (var pair in ColumnsSettings)
            {
                var columnGroup = VolumeAnalysisUtils.GetGroupByFieldtype(pair.Key);
                if (group == columnGroup)
                {
                    pair.Value.PositiveHighlightColor = positiveHighlightColor;
                    pair.Value.NegativeHighlightColor = negativeHighlightColor;
                }

            }
        }
        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);

            // Alpha 127 makes the highlights about half opaque. This recomputes them from the
            // theme and overwrites any colours chosen in settings, and the font below is reset the
            // same way.
            _defaultPositiveHighlightColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.AccentColor);
            _negativeHighlightColorColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.WarningColor);
            _deltaPositiveColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.SuccessColor);
            _deltaNegativeColor = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.DangerColor);

            GridColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            FontColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            HeaderFontColor = Application.Instance.Themes.SelectedTheme.DisabledTextColor;
            HeaderGridColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            HoveredHeaderFontColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            HoverLineColor = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
            DefaultCellColor = Application.Instance.Themes.SelectedTheme.MiddleBackColor;

            // Replaces any font set through Settings with the theme's table font.
            _font = Resources.Fonts.TableDefault;

            HeaderGridColor = Application.Instance.Themes.SelectedTheme.PrimaryBackColor;
            HeaderBackColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            // Pushes the recomputed highlight colours onto the existing columns, so they apply
            // without rebuilding them.
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Volume, _defaultPositiveHighlightColor);
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Trade, _negativeHighlightColorColor);
            SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Delta, _deltaPositiveColor, _deltaNegativeColor);
        }

        /// <summary>
        /// The clip covers only the header strip to the right of the cells. Rows are counted
        /// exactly as in Draw, so hoveredRow from Draw picks out the matching label, which is drawn
        /// with the hovered brush.
        /// </summary>
        private void DrawHeder(Graphics gr, float right, float top, float bottom, float width, float actualHeight, int hoveredRow)
        {
            try
            {
                gr.SetClip(new RectangleF(right, top, width + 1, bottom - top + 3));
                int counter = 0;
                // The header starts one pixel right of the cells, and each cell is 3 pixels taller
                // than a row to cover the extra height Draw adds.
                var cellRectangle = new RectangleF(right + 1, 0, width, actualHeight + 3);
                foreach (var key in ColumnsSettings.Keys)
                {
                    cellRectangle.Y = top + counter * actualHeight;
                    if (ColumnsSettings[key].Visible)
                    {
                        gr.FillRectangle(_headerBackBrush, cellRectangle.X, cellRectangle.Y, cellRectangle.Width, cellRectangle.Height);
                        if (hoveredRow != counter)
                            gr.DrawString(ColumnsSettings[key].Text, _font, _headerFontBrush, cellRectangle, Utils.StringFormatNearCenter);
                        else
                            gr.DrawString(ColumnsSettings[key].Text, _font, _headerHoveredFontBrush, cellRectangle, Utils.StringFormatNearCenter);
                        counter++;
                    }
                }
            }
            finally
            {
                gr.ResetClip();
            }
        }
        /// <summary>
        /// Labels depend on the symbol's volume type, and NOT_INITIALIZED is used when there is no
        /// symbol. The type is stored so Draw can detect when the symbol's type changes.
        /// </summary>
        public override void Localize()
        {
            SymbolVolumeType volumeType = SymbolVolumeType.NOT_INITIALIZED;
            if (chart.Model.Symbol != null)
                volumeType = chart.Model.Symbol.VolumeType;

            foreach (var pair in ColumnsSettings)
            {
                pair.Value.Text = VolumeAnalysisUtils.GetShortLocalized(pair.Key, volumeType);
                pair.Value.FullText = VolumeAnalysisUtils.GetLocalized(pair.Key, volumeType);
            }

            this.volumeType = volumeType;
            base.Localize();
        }
        internal override string GetStatusBarText(ChartMouseNativeEventArgs e)
        {
            return base.GetStatusBarText(e);
        }
        /// <summary>
        /// Height is rows times the measured line height. For example, the six default rows at 15
        /// pixels give 90. A hidden renderer asks for 0.
        /// </summary>
        private int GetPreferredSize()
        {
            if (!Visible)
                return 0;

            return (int)(VisibleColumnsCount * _cellHeight);
        }

        /// <summary>
        /// Marks the renderer dead for IsAlive and drops the chart reference before base cleanup.
        /// </summary>
        public override void Dispose()
        {
            IsAlive = false;
            chart = null;

            base.Dispose();
        }

        /// <summary>
        /// Returns the widest visible short label plus 5 pixels of padding, rounded up: 37.2 + 5
        /// becomes 43. It returns 0 when no column is visible.
        /// </summary>
        public int GetPreferredHederWidth(Graphics gr)
        {
            int res = 0;
            foreach (var pair in ColumnsSettings)
            {
                if (pair.Value.Visible)
                    res = Math.Max(res, (int)Math.Ceiling(gr.MeasureString(pair.Value.Text, _font).Width + 5));
            }
            return res;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a field that has no entry.
        /// </summary>
        internal bool IsColumnVisble(VolumeAnalysisField field)
        {
            return ColumnsSettings[field].Visible;
        }

        internal void SetColumnVisibility(VolumeAnalysisField field, bool visble)
        {
            // Only flips the flag. Row count and preferred height follow on the next layout and
            // Draw.
            ColumnsSettings[field].Visible = visble;
        }







        /// <summary>
        /// The getter builds on the base list. The key names here must match the ones the setter
        /// reads back.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settingsItems = base.Settings;

                //Change default parameters descriptiom

                if (settingsItems.GetItemByName(Constants.VALUE_TYPE) is SettingItemBooleanSwitcher item)
                    item.Text = string.Format("{0} in percents", loc._("Show relative values for delta"));

                // All appearance items share this separator group, which keeps them together in
                // the settings view.
                var visualGroup = new SettingItemSeparatorGroup(string.Empty, 10);

                // One colour covers the whole Volume group and the next one the whole Trade group;
                // the setter applies them by group.
                settingsItems.Add(new SettingItemColor(Constants.COLOR_POSITIVE_VOLUMES, _defaultPositiveHighlightColor, 0)
                {
                    Text = string.Format(loc._("[{0}] background:"), VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Volume, SymbolVolumeType)),
                    ColorText = loc._("All colors"),
                    SeparatorGroup = visualGroup
                });

                settingsItems.Add(new SettingItemColor(Constants.COLOR_POSITIVE_TRADES, _negativeHighlightColorColor, 0)
                {
                    Text = string.Format(loc._("[{0}] background:"), VolumeAnalysisUtils.GetLocalized(VolumeAnalysisField.Trades, SymbolVolumeType)),
                    ColorText = loc._("All colors"),
                    SeparatorGroup = visualGroup
                });

                // The pair becomes the positive and negative delta colours in the setter.
                settingsItems.Add(new SettingItemPairColor(Constants.COLOR_POSITIVE_NEGATIVE_DELTA, new PairColor(_deltaPositiveColor, _deltaNegativeColor, "Positive delta [{0}] background:", "Negative delta [{1}] background:"), 0)
                {
                    Text = loc._("Delta colors"),
                    SeparatorGroup = visualGroup
                });

                settingsItems.Add(new SettingItemFont(Constants.FONT, _font, 0)
                {
                    Text = loc._("Font"),
                    SeparatorGroup = visualGroup
                });

                settingsItems.Add(new SettingItemColor(Constants.FONT_COLOR, FontColor, 0)
                {
                    Text = loc._("Cells"),
                    ColorText = loc._("Font"),
                    SeparatorGroup = visualGroup
                });

                settingsItems.Add(new SettingItemColor(Constants.HEADER_FONT_COLOR, HeaderFontColor, 0)
                {
                    Text = loc._("Header"),
                    ColorText = loc._("Font"),
                    SeparatorGroup = visualGroup,
                });

                // The alignment is read back through CellTextAligment, so the string format is
                // rebuilt on load.
                settingsItems.Add(new SettingItemAlignment(Constants.CELLS_TEXT_ALIGMENT, CellTextAligment)
                {
                    Text = loc._("Alignment"),
                    SeparatorGroup = visualGroup
                });

                var commonGroup = new SettingItemSeparatorGroup(string.Empty, 20);
                // Each column's boolean is named by its enum name, which the setter matches with
                // GetItemByName.
                var booleans = ColumnsSettings.Select(x => (SettingItem)new SettingItemBoolean(x.Key.ToString(), x.Value.Visible, 0) { Text = VolumeAnalysisUtils.GetLocalized(x.Key, SymbolVolumeType) }).ToList();
                settingsItems.Add(new SettingItemBooleanLocalized(Constants.COLUMNS, booleans)
                {
                    SeparatorGroup = commonGroup
                });

                // The sort indexes are named the same way and shown only in a modal group. The
                // setter reorders the columns from them.
                var innerSettingsItems = ColumnsSettings.Select(x => (SettingItem)new SettingItemInteger(x.Key.ToString(), x.Value.SortIndex, 0)).ToList();

                settingsItems.Add(new SettingItemGroup("Columns configuration", innerSettingsItems) { VisibilityMode = VisibilityMode.Modal });

                return settingsItems;
            }
            // The base settings are applied first. Each entry below is applied only if present, so
            // a partial list leaves the other fields unchanged.
            set
            {
                base.Settings = value;
                var settings = new SettingsHolder(value);

                if (settings.TryGetValue(Constants.COLOR_POSITIVE_VOLUMES, out var oneColorPair))
                {
                    _defaultPositiveHighlightColor = oneColorPair.GetValue<Color>();
                    // Colours are pushed to the columns immediately; the stored field alone would
                    // not change what Draw uses.
                    SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Volume, _defaultPositiveHighlightColor);
                }

                if (settings.TryGetValue(Constants.COLOR_POSITIVE_TRADES, out oneColorPair))
                {
                    _negativeHighlightColorColor = oneColorPair.GetValue<Color>();
                    SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Trade, _negativeHighlightColorColor);
                }

                if (settings.TryGetValue(Constants.COLOR_POSITIVE_NEGATIVE_DELTA, out var pairColorItem))
                {
                    var pairColor = pairColorItem.GetValue<PairColor>();
                    _deltaPositiveColor = pairColor.Color1;
                    _deltaNegativeColor = pairColor.Color2;
                    SetColumnHighlightColorByGroup(VolumeAnalysisResultItemFieldTypeGroup.Delta, _deltaPositiveColor, _deltaNegativeColor);
                }

                // The cast assumes the stored value is a NativeAlignment.
                if (settings.TryGetValue(Constants.CELLS_TEXT_ALIGMENT, out var NativeAlignmentItem))
                    CellTextAligment = (NativeAlignment)NativeAlignmentItem.Value;

                // Items missing from the nested list leave the matching column's visibility as it
                // was.
                if (settings.TryGetValue(Constants.COLUMNS, out var itemAsyncBoll))
                {
                    if (itemAsyncBoll.Value is List<SettingItem> list)
                    {
                        foreach (var pair in ColumnsSettings)
                        {
                            if (list.GetItemByName(pair.Key.ToString()) is SettingItemBoolean boolItem)
                                pair.Value.Visible = (bool)boolItem.Value;
                        }
                    }
                }

                if (settings.TryGetValue("Columns configuration", out var item))
                {
                    if (item.Value is List<SettingItem> list)
                    {
                        foreach (var pair in ColumnsSettings)
                        {
                            if (list.GetItemByName(pair.Key.ToString()) is SettingItemInteger intItem)
                                pair.Value.SortIndex = (int)intItem.Value;
                        }
                        // OrderBy is stable, so columns with equal indexes keep their previous
                        // relative order. The rebuilt dictionary's enumeration then sets the row
                        // order.
                        ColumnsSettings = ColumnsSettings.OrderBy(x => x.Value.SortIndex).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                // A loaded font replaces the theme font until the next ThemeChanged.
                if (settings.TryGetValue(Constants.FONT, out var fontItem))
                    _font = fontItem.GetValue<System.Drawing.Font>();

                if (settings.TryGetValue(Constants.FONT_COLOR, out var fontColor))
                    FontColor = fontColor.GetValue<Color>();

                if (settings.TryGetValue(Constants.HEADER_FONT_COLOR, out var headerFontColor))
                    HeaderFontColor = headerFontColor.GetValue<Color>();
            }
        }

        /// <summary>
        /// Visibility goes through the chart's command processor instead of setting Visible here.
        /// </summary>
        internal override void ApplyVisibility(bool visible)
        {
            chart.CommandProcessor.ExecuteCommand(new SetTimeStatisticsVisibilityChartCommand(chart, visible));
        }


        /// <summary>
        /// Always docks at the bottom, and the setter ignores values.
        /// </summary>
        public DockStyle Docking { get => DockStyle.Bottom; set { } }
        /// <summary>
        /// Width 0 with the preferred height; assigned sizes are ignored.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(0, GetPreferredSize());
            }
            set
            {
            }
        }
        /// <summary>
        /// Draw reads this as its drawing area; it is stored exactly as assigned.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return _rectangle;
            }
            set
            {
                _rectangle = value;
            }
        }


        /// <summary>
        /// Passes the column settings objects themselves as the visual priorities. Each Id is set
        /// to the enum name so UpdateColumnsSettings can parse it back when the callback runs.
        /// </summary>
        private void ShowSettingsDialog(NativeMenuItem s)
        {
            var pars = new PluginParameters();


            pars.Add(Constants.ACTION, new Action<IEnumerable<IVisualPriority>>(settings => UpdateColumnsSettings(settings)));

            var visualPriorities = new List<IVisualPriority>();

            foreach (var pair in ColumnsSettings)
            {
                pair.Value.Id = pair.Key.ToString();
                visualPriorities.Add(pair.Value);
            }

            pars.Add(Constants.VISUAL_PRIORITIES, visualPriorities);

            pars.Add(Constants.VISUAL_PRIORITIES_ACTION_TYPE, 1);
            pars.Add(Constants.VISUAL_PRIORITIES_HIDE_VALUES, true);

            //Open dialog to chose
            var conman = new ApplicationCommandOpenPlugin
            {
                Name = Constants.VISUAL_PRIORITY_PLUGIN,
                Marker = Constants.BAR_VOLUMES_TIME_PLUGIN + chart.ID,
                Parameters = pars,
            };

            Application.Instance.SendCommand(conman);
        }

        public bool IsAlive
        {
            get
            {
                return isAlive;
            }

            private set
            {
                isAlive = value;
            }
        }

        /// <summary>
        /// Enum.Parse throws for an Id that is not a field name, and the cast fails for items of
        /// any other type. Each entry is replaced, then the whole dictionary is reordered by
        /// SortIndex.
        /// </summary>
        private void UpdateColumnsSettings(IEnumerable<IVisualPriority> settings)
        {
            foreach (var item in settings)
            {
                var volumeItem = (VolumeAnalysisField)Enum.Parse(typeof(VolumeAnalysisField), item.Id);
                ColumnsSettings[volumeItem] = (ChartBarStatisticRendererColumnSettings)item;
            }

            ColumnsSettings = ColumnsSettings.OrderBy(x => x.Value.SortIndex).ToDictionary(x => x.Key, x => x.Value);
        }
    }
}
