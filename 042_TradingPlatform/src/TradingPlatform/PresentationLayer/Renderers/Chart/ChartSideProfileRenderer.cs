/*
 * Draws a set of volume profiles along the side of a chart window and exposes their configuration
 * as one flat settings list. The constructor buils the profile items: nine fixed time ranges from
 * GetStandardRangeItems plus one chart-area range. It then pushes the shared Field and
 * ValueAreaView values into every item's histogram settings. On each Draw, the items that have
 * data are turned into histogram parameters and handed to a single VolumeProfileHistogramRenderer
 * call, and each drawn item then gets a chance to refresh. The Settings getter and setter
 * translate between renderer and item state using keys made from each item's ID plus a fixed
 * suffix, so both sides must build keys the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Base renderer of volume profiles drawn at the side of the chart.
    /// </summary>
    public abstract class ChartSideProfileRenderer : VolumeAnalysisBaseRenderer
    {
        /// <summary>
        /// The name of renderer.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Backing store for Field; the setter also copies the value into each item, so assign
        /// through Field and not this field.
        /// </summary>
        private VolumeAnalysisField volumeAnalysisField;

        /// <summary>
        /// Get or set side profile calculation field.
        /// </summary>
        public VolumeAnalysisField Field
        {
            get => volumeAnalysisField;
            // Copies the field into every item's HistogramSettings, so items added to Items after
            // this assignment keep their own value until Field is set again.
            set
            {
                volumeAnalysisField = value;
                foreach (var item in Items)
                    item.HistogramSettings.Field = value;
            }
        }
        ///<summary>
        /// Get or set profile width percent in chart window client rectangle width.
        ///</summary>
        public int WidthPercent { get; internal set; }

        /// <summary>
        /// Calculate max volume profile value.
        /// </summary>
        protected bool HighlightMaxValue { get; set; }

        /// <summary>
        /// Defines the default position of indicator labels.
        /// </summary>
        protected abstract LabelPosition DefaultLabelPosition { get; }

        /// <summary>
        /// Current position of indicator labels.
        /// </summary>
        protected LabelPosition CurrentLabelPosition = LabelPosition.Left;

        /// <summary>
        /// Colours taken from a default VolumeProfileHistogramSettings in the constructor; they are
        /// set only there in this class.
        /// </summary>
        protected Color MaxBackColor;
        protected Color MaxTextColor;
        protected Color LabelFontColor;
        protected Color LabelBackColor;

        /// <summary>
        /// Represents any renderer's settings manually storing.
        /// </summary> 
        public override bool StoreSettingsManually => true;

        /// <summary>
        /// One shared histogram renderer draws all visible profiles in a single call per
        /// DrawProfile.
        /// </summary>
        protected VolumeProfileHistogramRenderer histogramRenderer;

        /// <summary>
        /// Backing store for ValueAreaView; like Field, its setter copies the value into every
        /// current item.
        /// </summary>
        private VolumeProfileValueAreaView valueAreaView;

        /// <summary>
        /// Gets or sets a value indicating whether to drow to show value area for profiles with free value area view.
        /// </summary>
        public VolumeProfileValueAreaView ValueAreaView
        {
            get => valueAreaView;
            // Writes the value area view into each item's histogram settings on every assignment.
            set
            {
                valueAreaView = value;
                foreach (var item in Items)
                    item.HistogramSettings.ValueAreaView = value;
            }
        }

        /// <summary>
        /// Represents side profiles.
        /// </summary>
        public List<ChartSideProfileRendererItem> Items { get; private set; }

        /// <summary>
        /// True while at least one item is still loading; false when Items is empty.
        /// </summary>
        public bool IsLoading => Items.Any(a => a.IsLoading);

        /// <summary>
        /// Starts hidden with a 20 percent width and highlighting on. Initialtize must run before
        /// the Field and ValueAreaView assignments, because those setters only reach items already
        /// in Items.
        /// </summary>
        public ChartSideProfileRenderer(Chart chart) : base(chart)
        {
            Visible = false;
            WidthPercent = 20;
            HighlightMaxValue = true;

            histogramRenderer = new VolumeProfileHistogramRenderer();
            VolumeProfileHistogramSettings defaultSettings = new VolumeProfileHistogramSettings();
            LabelBackColor = defaultSettings.LabelBackColor;
            LabelFontColor = defaultSettings.LabelFontColor;
            MaxTextColor = defaultSettings.MaxTextColor;
            MaxBackColor = defaultSettings.MaxBackColor;

            Items = new List<ChartSideProfileRendererItem>();

            Initialtize();

            // These defaults are applied after the items exist, so every item created by
            // Initialtize starts with Trades and FullView.
            Field = VolumeAnalysisField.Trades;
            ValueAreaView = VolumeProfileValueAreaView.FullView;
        }
        /// <summary>
        /// Fills Items with the nine standard time-range items, in order, followed by the
        /// chart-area item. The chart-area item is created with enabled set to false.
        /// </summary>
        public virtual void Initialtize()
        {
            foreach (ChartSideProfileRendererItem item in GetStandardRangeItems(chart))
                Items.Add(item);

            // The chart-area item gets the same green colour set as the 15-minute item but does
            // not go through GetProfileItem, so its Position and LabelPosition keep whatever the
            // settings class gives them by default.
            Items.Add(new ChartSideProfileRendererChartRangeItem(StringsRenderersChart.ChartAreaRange, chart, false,
                new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(27, 94, 32), TradeColor = Color.FromArgb(27, 94, 32),
                PositiveColor = Color.FromArgb(27, 94, 32), NegativeColor = Color.FromArgb(58, 154, 0) }));
        }

        /// <summary>
        /// Gets or sets if a smooth shadow need to be drawing behind the volume profile task.
        /// </summary>
        public bool DrawShadow { get; set; }

        /// <summary>
        /// Does nothing while hidden or before the chart has a main price series. Otherwise it
        /// draws the optional shadow first and then the profiles on top of it.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!Visible || chart.MainCashItemSeries == null)
                return;
            base.Draw(gr, window, windowsContainer, advParams);

            // The shadow fades horizontally from the opaque theme secondary back colour at the
            // left edge to fully transparent.
            if (DrawShadow)
            {
                Rectangle rect = window.ClientRectangle;
                // Shadow width is WidthPercent of the client width, rounded. For example, 20
                // percent of a 1000 px wide window gives round(0.2 * 1000) = 200 px, starting one
                // pixel left of the client rectangle.
                Rectangle newRect = new Rectangle(rect.Left - 1, rect.Top, (int)Math.Round(WidthPercent / 100.0 * rect.Width), rect.Height);
                LinearGradientBrush leftKoef = new LinearGradientBrush(newRect, Color.FromArgb(255, Application.Instance.Themes.SelectedTheme.SecondaryBackColor),
                    Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.SecondaryBackColor), LinearGradientMode.Horizontal);

                gr.FillRectangle(leftKoef, newRect);
            }

            // Profiles are given a bounds rectangle starting at x = 0 and as wide as the client
            // rectangle's right edge, not the WidthPercent shadow width.
            DrawProfile(gr, window, windowsContainer, 0, window.ClientRectangle.Right);
        }

        /// <summary>
        /// Collects the items that have data and draws them together in the area starting at x0
        /// with the given width. Afterwards it asks each of them to update.
        /// </summary>
        protected virtual void DrawProfile(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, float x0, float width)
        {
            // Items without data are left out of both drawing and the TryUpdate pass below.
            List<ChartSideProfileRendererItem> items = Items.Where(a => a.HasData).ToList();
            // Sorts by Index in descending order, so the item with the highest Index comes first.
            // That item is the only one that gets the label position in SetLableDrawingParameters.
            items.Sort((a, b) => a.Index.CompareTo(b.Index) * (-1));

            VolumeProfileHistogramParameters[] parameters = items.Select(a => new VolumeProfileHistogramParameters()
            {
                VolumeAnalysisData = a.Data,
                Settings = a.HistogramSettings
            }).ToArray();

            // With no items that have data, nothing is drawn and the update loop below runs over
            // an empty list.
            if (parameters.Any())
            {
                // Must run before drawing, because it sets which profile shows labels.
                SetLableDrawingParameters(parameters);

                ChartSeriesDataConverter converter = null;
                // Chooses a price converter that matches the main price renderer's scale: a log
                // converter for Log data, a relative converter for Relative data, and null for any
                // other type.
                if (chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Log)
                    converter = chart.mainPriceRenderer.cashSettings.logDataConverter;
                else if (chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Relative)
                    converter = chart.mainPriceRenderer.cashSettings.relativeDataConverter;

                // The bounds height runs from the top of the window to the client rectangle's
                // bottom, so the profiles line up with the full price axis.
                RectangleF bounds = new RectangleF(x0, 0, width, window.ClientRectangle.Bottom);
                histogramRenderer.DrawVolumeProfileHistogram(parameters, chart.Instrument, gr, window, converter, bounds, chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep,
                    chart.Model.CurrentSymbolTickSize, null, 1, null, false, chart.FormattedValueProvider, double.MaxValue, double.MinValue, null);
            }

            // Items are updated only after drawing, and only those that had data at the start of
            // this call.
            foreach (ChartSideProfileRendererItem item in items)
                item.TryUpdate();
        }

        /// <summary>
        /// Only one profile should carry labels, so the first parameter gets CurrentLabelPosition
        /// and all the others get None. With three parameters, indices 1 and 2 get None and index 0
        /// gets the current position; an empty array changes nothing.
        /// </summary>
        private void SetLableDrawingParameters(VolumeProfileHistogramParameters[] parameters)
        {
            if (parameters.Length < 1)
                return;

            // This loop starts at 1 to leave parameters[0] for the assignment that follows.
            if (parameters.Length > 1)
                for (int i = 1; i < parameters.Length; i++)
                    parameters[i].Settings.LabelPosition = LabelPosition.None;

            parameters[0].Settings.LabelPosition = CurrentLabelPosition;
        }

        /// <summary>
        /// Builds nine items in a fixed order: 15 min, 30 min, 1 hour, day, previous day, week,
        /// previous week, month and previous month. Only the 15-minute item starts enabled. In each
        /// colour set, volume, trade and positive share one colour and negative uses a lighter or
        /// different shade; the colour sets repeat across the list.
        /// </summary>
        private static IEnumerable<ChartSideProfileRendererItem> GetStandardRangeItems(Chart chart)
        {
            DateTimeRange oneDayRange = new DateTimeRange(Period.DAY1);
            // The previous-day range ends exactly where the current day range starts and begins
            // one day earlier, so the two ranges touch without overlapping.
            DateTimeRange oneDayRangeOffset = new DateTimeRange(oneDayRange.From.AddDays(-1), oneDayRange.From);
            DateTimeRange oneWeekRange = new DateTimeRange(Period.WEEK1);
            // The previous-week range is the seven days just before the start of the current week
            // range.
            DateTimeRange oneWeekRangeOffset = new DateTimeRange(oneWeekRange.From.AddDays(-7), oneWeekRange.From);
            DateTimeRange oneMonthRange = new DateTimeRange(Period.MONTH1);
            // The previous-month range uses AddMonths(-1), so its length follows the calendar
            // month and ranges from 28 to 31 days.
            DateTimeRange oneMonthRangeOffset = new DateTimeRange(oneMonthRange.From.AddMonths(-1), oneMonthRange.From);

            // The list order sets the order of items in Items and therefore the order of their
            // rows in the Settings getter.
            return new List<ChartSideProfileRendererItem>
            {
                GetProfileItem(StringsRenderersChart.Period15Min, chart, new DateTimeRange(Period.MIN15), true,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(27, 94, 32), TradeColor = Color.FromArgb(27, 94, 32),
                        PositiveColor = Color.FromArgb(27, 94, 32), NegativeColor = Color.FromArgb(58, 154, 0) }),
                GetProfileItem(StringsRenderersChart.Period30Min, chart, new DateTimeRange(Period.MIN30), false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(130, 119, 23), TradeColor = Color.FromArgb(130, 119, 23),
                        PositiveColor = Color.FromArgb(130, 119, 23), NegativeColor = Color.FromArgb(220, 231, 117) }),
                GetProfileItem(StringsRenderersChart.Period1Hour, chart, new DateTimeRange(Period.HOUR1), false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(230, 81, 0), TradeColor = Color.FromArgb(230, 81, 0),
                        PositiveColor = Color.FromArgb(230, 81, 0), NegativeColor = Color.FromArgb(255, 183, 77) }),
                GetProfileItem(StringsRenderersChart.Period1Day, chart, oneDayRange, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(183, 28, 28), TradeColor = Color.FromArgb(183, 28, 28),
                        PositiveColor = Color.FromArgb(183, 28, 28), NegativeColor = Color.FromArgb(229, 115, 115) }),
                GetProfileItem(StringsRenderersChart.Period1DayBefore, chart, oneDayRangeOffset, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(136, 14, 79), TradeColor = Color.FromArgb(136, 14, 79),
                        PositiveColor = Color.FromArgb(136, 14, 79), NegativeColor = Color.FromArgb(146, 98, 146) }),
                GetProfileItem(StringsRenderersChart.Period1Week, chart, oneWeekRange, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(19, 27, 102), TradeColor = Color.FromArgb(19, 27, 102),
                        PositiveColor = Color.FromArgb(19, 27, 102), NegativeColor = Color.FromArgb(121, 134, 203) }),
                GetProfileItem(StringsRenderersChart.Period1WeekBefore, chart, oneWeekRangeOffset, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(27, 94, 32), TradeColor = Color.FromArgb(27, 94, 32),
                        PositiveColor = Color.FromArgb(27, 94, 32), NegativeColor = Color.FromArgb(58, 154, 0) }),
                GetProfileItem(StringsRenderersChart.Period1Month, chart, oneMonthRange, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(130, 119, 23), TradeColor = Color.FromArgb(130, 119, 23),
                        PositiveColor = Color.FromArgb(130, 119, 23), NegativeColor = Color.FromArgb(220, 231, 117) }),
                GetProfileItem(StringsRenderersChart.Period1MonthBefore, chart, oneMonthRangeOffset, false,
                    new VolumeProfileHistogramSettings() { VolumeColor = Color.FromArgb(230, 81, 0), TradeColor = Color.FromArgb(230, 81, 0),
                        PositiveColor = Color.FromArgb(230, 81, 0), NegativeColor = Color.FromArgb(255, 183, 77) })
            };
        }
        /// <summary>
        /// Forces every standard item's histogram onto the left with labels on the right,
        /// overwriting those two values on the settings object the caller passed in, and then wraps
        /// it in an item.
        /// </summary>
        private static ChartSideProfileRendererItem GetProfileItem(string id, Chart chart, DateTimeRange range,
            bool enabled, VolumeProfileHistogramSettings histogramSettingDefaults)
        {
            histogramSettingDefaults.Position = HistogramPosition.Left;
            histogramSettingDefaults.LabelPosition = LabelPosition.Right;
            return new ChartSideProfileRendererItem(id, chart, range, enabled, histogramSettingDefaults);
        }

        /// <summary>
        /// Hidden renderers skip reloading entirely. forceReload is passed unchanged to every item.
        /// </summary>
        public void Reload(bool forceReload)
        {
            if (!Visible)
                return;

            // Iterates over a copy, so changes to Items during reloading cannot invalidate the
            // loop's enumerator.
            var items = Items.ToList();
            foreach (ChartSideProfileRendererItem item in items)
                item.Reload(forceReload);
        }

        /// <summary>
        /// Unlike Reload, cancelling runs even when the renderer is hidden, so a load started while
        /// visible can still be stopped.
        /// </summary>
        public void CancelLoading()
        {
            var items = Items.ToList();
            foreach (ChartSideProfileRendererItem item in items)
                item.CancelLoading();
        }

        /// <summary>
        /// The getter adds, in order: the width and field rows (group 10), an optional
        /// label-position row, per-item colour and date rows (value area group 20), and then
        /// histogram rows copied from the first item (group 30). The setter reads the same names
        /// back.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;

                // Renames the base "type" switch so its text includes the localized renderer Name.
                if (settings.GetItemByName(StringsRenderersChart.TypeStandardVolumeProfile) is SettingItemBooleanSwitcher switcher)
                    switcher.Text = string.Format(StringsRenderersChart.ShowType, loc._(Name, null, StringsLoc.Main));

                List<SelectItem> types = VolumeAnalysisUtils.GetLocalizedVAFieldTypes(SymbolVolumeType, false);
                // Fields in the delta group are collected so that per-item colour rows can switch
                // between a single colour and a positive/negative pair.
                List<SelectItem> customRangeNotAvailableTypes = types.FindAll(a => VolumeAnalysisUtils.DeltaGroup.Contains((VolumeAnalysisField)a.Value));

                // The first item's histogram settings act as a template for the shared rows; with
                // no items, histogramSettings is null and those rows are skipped.
                IList<SettingItem> histogramSettings = Items.FirstOrDefault()?.HistogramSettings.Settings;

                // One empty-titled group keeps the width, field and label-position rows together.
                SettingItemSeparatorGroup separatorGroup = new SettingItemSeparatorGroup(string.Empty, 10);

                settings.Add(new SettingItemInteger(StringsRenderersChart.WidthPersent, WidthPercent)
                    { Text = loc._(StringsRenderersChart.Width, null, StringsLoc.Main),
                        Maximum = 100, Minimum = 0, Increment = 1, SeparatorGroup = separatorGroup });

                // The field selector is stored under the StringsRenderersChart.To key. The
                // visibility relations below and the setter's lookup both depend on that name.
                settings.Add(new SettingItemSelectorLocalized(StringsRenderersChart.To, new SelectItem(IndicatorVolumeProfile.Types, (int)Field), types, 0)
                    { Text = loc._(StringsRenderersChart.Field, null, StringsLoc.Main), SeparatorGroup = separatorGroup });

                // The label-position row is added only when the template exposes it as a
                // SettingItemPairColor, because its checkbox is what the setter turns into a label
                // position.
                if (histogramSettings != null && histogramSettings.GetItemByName(StringsRenderersChart.LabelPosition) is SettingItemPairColor)
                    if (histogramSettings.GetItemByName(StringsRenderersChart.LabelPosition) is SettingItemPairColor labelPosition)
                    {
                        labelPosition.WithCheckBox = true;
                        // The checkbox is ticked whenever the current label position is not the
                        // enum's zero value.
                        labelPosition.Checked = CurrentLabelPosition != 0;
                        AddWithSeparator(settings, labelPosition, separatorGroup);
                    }

                // Every per-item row shares this titled group, so the items' rows appear under one
                // heading.
                SettingItemSeparatorGroup valueAreaGroup = new(loc._(StringsRenderersChart.ValueArea, null, StringsLoc.Main), 20);
                SettingItemSeparatorGroup timeRangeSeparatorGroup;
                // For each item, two colour rows are added under keys built from item.ID, and only
                // one of them is visible for a given field choice. Custom-range items also get
                // From and To date rows.
                foreach (ChartSideProfileRendererItem item in Items.ToList())
                {
                    // This single-colour row is visible only for fields outside the delta group.
                    // Its checkbox carries item.Enabled.
                    settings.Add(new SettingItemColor(item.ID + StringsRenderersChart.VolumeProfileColor, item.HistogramSettings.VolumeColor, 0)
                    {
                        Text = loc._(item.ID, null, StringsLoc.Main),
                        Checked = item.Enabled,
                        WithCheckBox = true,
                        SeparatorGroup = valueAreaGroup,
                        Relation = new SettingItemRelationVisibility(StringsRenderersChart.To, types.Except(customRangeNotAvailableTypes).ToArray())
                    });

                    // This positive/negative pair row is visible only for delta-group fields. It
                    // carries the same Enabled checkbox as the single-colour row.
                    settings.Add(new SettingItemPairColor(item.ID + StringsRenderersChart.DeltaProfileColor, new PairColor(item.HistogramSettings.PositiveColor, item.HistogramSettings.NegativeColor, loc.key(StringsRenderersChart.Positive), loc._(StringsRenderersChart.Negative, null, StringsLoc.Main)), 0)
                    {
                        Text = loc._(item.ID, null, StringsLoc.Main),
                        Checked = item.Enabled,
                        WithCheckBox = true,
                        Relation = new SettingItemRelationVisibility(StringsRenderersChart.To, customRangeNotAvailableTypes.ToArray()),
                        SeparatorGroup = valueAreaGroup
                    });

                    // Only custom-range items expose editable From and To dates.
                    if (item is ChartSideProfileRendererChartCustomRangeItem customRangeItem)
                    {
                        // MaxDate holds the From picker at or before the current To. Its
                        // visibility is recomputed by UpdateRangeVisibility whenever either colour
                        // row for this item changes.
                        settings.Add(new SettingItemDateTime(item.ID + StringsRenderersChart.FromTime, customRangeItem.Range.From, 0)
                        {
                            Text = loc._(StringsRenderersChart.DateByLocalCurrentTimeZone, null, StringsLoc.Main),
                            MaxDate = customRangeItem.Range.To,
                            Visible = customRangeItem.Enabled,
                            Relation = new SettingItemRelation(
                            new Dictionary<string, IEnumerable<object>>()
                            {
                                { item.ID + StringsRenderersChart.VolumeProfileColor, new List<object>() },
                                { item.ID + StringsRenderersChart.DeltaProfileColor, new List<object>() }
                            }, UpdateRangeVisibility),
                            SeparatorGroup = valueAreaGroup
                        });
                        // MinDate holds the To picker at or after the current From, mirroring the
                        // From row's limits and relation.
                        settings.Add(new SettingItemDateTime(item.ID + StringsRenderersChart.ToTime, customRangeItem.Range.To, 0)
                        {
                            Text = loc._(StringsRenderersChart.DateByLocalCurrentTimeZone, null, StringsLoc.Main),
                            MinDate = customRangeItem.Range.From,
                            Visible = customRangeItem.Enabled,
                            Relation = new SettingItemRelation(
                            new Dictionary<string, IEnumerable<object>>()
                            {
                                { item.ID + StringsRenderersChart.VolumeProfileColor, new List<object>() },
                                { item.ID + StringsRenderersChart.DeltaProfileColor, new List<object>() }
                            }, UpdateRangeVisibility),
                            SeparatorGroup = valueAreaGroup
                        });
                    }
                }

                // Group 30 holds the histogram rows taken from the first item. The setter then
                // applies them to every item.
                timeRangeSeparatorGroup = new(string.Empty, 30);
                if (histogramSettings != null)
                {
                    // Each row below is added only if the template has it, so histogram settings
                    // without some of these names simply drop those rows. The order of the lookups
                    // sets the order in which the rows are shown.
                    SettingItem loaded = histogramSettings.GetItemByName(StringsRenderersChart.TradeColor);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.NegativeColor);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.PositiveColor);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.PositiveColorUp);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.NegativeColorDown);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.VolumeProfileStyle);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.ValueArea);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.PercentValueArea);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.ClusterProfileStyles);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.MaxFont);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.MaxBack);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.IndicatorFont);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.IndicatorBack);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.Font);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.TradesCountStyle);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);

                    loaded = histogramSettings.GetItemByName(StringsRenderersChart.TradesCountCenterStyle);
                    if (loaded != null)
                        AddWithSeparator(settings, loaded, timeRangeSeparatorGroup);
                }

                // The returned list is the base list with all these rows added to it.
                return settings;
            }
            set
            {
                // Looks up each entry by name; any key that is missing leaves the matching
                // property unchanged.
                SettingsHolder holder = new SettingsHolder(value);
                if (holder.TryGetValue(StringsRenderersChart.To, out SettingItem profileField))
                {
                    // The selector's SelectItem value is an int that maps directly onto
                    // VolumeAnalysisField. Assigning Field pushes it into every item.
                    int type = (int)((SelectItem)profileField.Value).Value;
                    Field = (VolumeAnalysisField)type;
                }
                // The value area view is read from the same key that the template's value-area row
                // uses, and it is applied only when that row holds a SelectItem.
                if (holder.TryGetValue(StringsRenderersChart.ValueArea, out SettingItem histogramValueAreaField))
                    if (histogramValueAreaField.Value is SelectItem item)
                        ValueAreaView = (VolumeProfileValueAreaView)item.Value;

                if (holder.TryGetValue(StringsRenderersChart.WidthPersent, out SettingItem widthField))
                    WidthPercent = (int)widthField.Value;

                // A ticked label-position checkbox restores the subclass's DefaultLabelPosition,
                // and an unticked one hides labels with None.
                if (holder.TryGetValue(StringsRenderersChart.LabelPosition, out SettingItem labelPosition))
                    if (labelPosition is SettingItemPairColor pairColor)
                        CurrentLabelPosition = pairColor.Checked ? DefaultLabelPosition : LabelPosition.None;

                // Each item receives the full settings list first and then its own ID-keyed
                // colours, enabled state and dates.
                foreach (ChartSideProfileRendererItem item in Items.ToList())
                {
                    // Passing the whole list to each item makes the shared histogram rows, such as
                    // fonts, styles and the value area, apply to all items alike.
                    item.HistogramSettings.Settings = value;
                    if (holder.TryGetValue(item.ID + StringsRenderersChart.VolumeProfileColor, out SettingItem volumeColorItem))
                    {
                        Color color = (Color)volumeColorItem.Value;
                        var volumeProfileColorItem = (SettingItemColor)volumeColorItem;
                        // If both the volume colour item and the delta colour item are present,
                        // Enabled ends with the delta item's checkbox only when the chosen field
                        // is in the delta group, because that is the checkbox the user sees.
                        if (volumeProfileColorItem.WithCheckBox)
                            item.Enabled = volumeProfileColorItem.Checked;
                        // One picked colour becomes both the volume colour and the trade colour.
                        item.HistogramSettings.VolumeColor = color;
                        item.HistogramSettings.TradeColor = color;
                    }

                    if (holder.TryGetValue(item.ID + StringsRenderersChart.DeltaProfileColor, out SettingItem deltaColorItem))
                    {
                        var deltaColor = (PairColor)deltaColorItem.Value;
                        var deltaProfileItem = (SettingItemPairColor)deltaColorItem;
                        // Color1 of the pair is the positive colour and Color2 is the negative
                        // colour, matching the order used to build the PairColor in the getter.
                        item.HistogramSettings.PositiveColor = deltaColor.Color1;
                        item.HistogramSettings.NegativeColor = deltaColor.Color2;

                        if (deltaProfileItem.WithCheckBox && VolumeAnalysisUtils.DeltaGroup.Contains(Field))
                            item.Enabled = deltaProfileItem.Checked;
                    }

                    // SetRange keeps the current To and replaces only From. These keys exist only
                    // for custom-range items in the getter.
                    if (holder.TryGetValue(item.ID + StringsRenderersChart.FromTime, out SettingItem fromTimeItem))
                    {
                        var customFrom = (DateTime)(((SettingItemDateTime)fromTimeItem).Value);
                        item.Range.SetRange(customFrom, item.Range.To);
                    }

                    // This applies after From has been updated, so the range ends up with both new
                    // bounds.
                    if (holder.TryGetValue(item.ID + StringsRenderersChart.ToTime, out SettingItem ToTimeItem))
                    {
                        var customTo = (DateTime)(((SettingItemDateTime)ToTimeItem).Value);
                        item.Range.SetRange(item.Range.From, customTo);
                    }
                }

                // The base class handles its own entries last, after all item state has been
                // applied.
                base.Settings = value;
            }
        }

        /// <summary>
        /// Relation callback for the date rows: it shows a date row when the changed colour row's
        /// checkbox is ticked and hides it otherwise. It always returns true.
        /// </summary>
        private static bool UpdateRangeVisibility(SettingItemRelationParameters parameters)
        {
            if (parameters.ChangedItem is SettingItemColor colorItem)
                parameters.DependentItem.Visible = colorItem.Checked;

            if (parameters.ChangedItem is SettingItemPairColor pairColorItem)
                parameters.DependentItem.Visible = pairColorItem.Checked;

            // Update is called even when the changed item is neither colour type, in which case
            // visibility is left as it was.
            parameters.DependentItem.Update();
            return true;
        }

        /// <summary>
        /// This sets the group on the item itself, so a row taken from the template item's settings
        /// keeps the new group after this call.
        /// </summary>
        private void AddWithSeparator(IList<SettingItem> items, SettingItem item, SettingItemSeparatorGroup separatorGroup)
        {
            item.SeparatorGroup = separatorGroup;
            items.Add(item);
        }
    }
}
