/*
 * Draws horizontal price-level lines for a chart, each with a label and a price-scale marker:
 * current and previous day, week and month open, high, middle and low, plus previous close,
 * previous settlement and the upper and lower price limits. On each Draw the renderer works out
 * how far back daily history the enabled levels need. It starts a background load when the held
 * history is missing, starts too late or belongs to another instrument, and during that load it
 * draws only the levels read straight from the symbol. The load task subscribes to the history's
 * events and recomputes period values into NaN-initialised fields, which later Draw calls read.
 * DrawPriceLevel turns each value into a line, a marker and a queued label, and a closing loop
 * then decides which queued labels are drawn and nudges centred ones apart. Settings expose one
 * group per level whose chart command is visible, keyed so the setter can restore each item and
 * its visibility flag.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;

    /// <summary>
    /// Draws price levels: High, Low, Prev Close
    /// </summary>
    public class ChartPriceLevelsRenderer : ChartBaseRenderer
    {
        /// <summary>
        /// Style and settings holders, one per drawable level. Each is created in the constructor,
        /// listed in priceLevelItems, picked by type in DrawPriceLevel and exposed as a settings
        /// group by the Settings property.
        /// </summary>
        private PriceLevelItem OpenPriceItem;
        private PriceLevelItem PrevOpenPriceItem;
        private PriceLevelItem HighItem;
        private PriceLevelItem LowItem;
        private PriceLevelItem MiddleItem;
        private PriceLevelItem PrevMiddleItem;
        private PriceLevelItem PrevHighItem;
        private PriceLevelItem PrevLowItem;
        private PriceLevelItem WeekOpenItem;
        private PriceLevelItem WeekHighItem;
        private PriceLevelItem WeekMiddleItem;
        private PriceLevelItem WeekLowItem;
        private PriceLevelItem PrevWeekOpenItem;
        private PriceLevelItem PrevWeekHighItem;
        private PriceLevelItem PrevWeekMiddleItem;
        private PriceLevelItem PrevWeekLowItem;
        private PriceLevelItem MonthOpenItem;
        private PriceLevelItem MonthHighItem;
        private PriceLevelItem MonthMiddleItem;
        private PriceLevelItem MonthLowItem;
        private PriceLevelItem PrevMonthOpenItem;
        private PriceLevelItem PrevMonthHighItem;
        private PriceLevelItem PrevMonthMiddleItem;
        private PriceLevelItem PrevMonthLowItem;
        private PriceLevelItem PrevCloseItem;
        private PriceLevelItem PrevSettlementPriceItem;
        private PriceLevelItem PriceLimitHighItem;
        private PriceLevelItem PriceLimitLowItem;

        /// <summary>
        /// Every PriceLevelItem in construction order, used to forward Localize and ThemeChanged to
        /// all items at once.
        /// </summary>
        private List<PriceLevelItem> priceLevelItems;
        /// <summary>
        /// Hover flags cleared at the start of each Draw and set only by CheckPriceLevelLabelBound.
        /// High and PrevHigh share the first flag, and Low and PrevLow share the second.
        /// </summary>
        private bool isHighLabelHovered;
        private bool isLowLabelHovered;
        /// <summary>
        /// Last pointer position, written by ProcessMouseMove only while the High, Low or Prev
        /// Close level is enabled.
        /// </summary>
        private Point mousePoint;
        /// <summary>
        /// Set in the constructor and cleared by Dispose, so any later call that dereferences it
        /// fails.
        /// </summary>
        private Chart chart;
        /// <summary>
        /// Backing field of MoveToBackground. DrawPriceLevel compares it with the current drawing
        /// pass to decide whether the line is drawn in that pass.
        /// </summary>
        private bool moveToBackground;

        /// <summary>
        /// Replaced with a fresh source each time CancelHistoricalDataTask runs. Its token goes to
        /// the next load task, so a later reload or Dispose can stop an earlier load.
        /// </summary>
        private CancellationTokenSource task_cancellation_token_source;
        /// <summary>
        /// Most recent background load started by LoadLastDayHistoryHighAndLowLevel; it is read
        /// only through IsHistoricalDataLoading.
        /// </summary>
        private Task loading_task;
        /// <summary>
        /// Daily bars the period levels are computed from. It is assigned on the worker thread once
        /// a load completes, and set back to null when a load is cancelled or the renderer is
        /// disposed.
        /// </summary>
        private HistoricalData history;
        /// <summary>
        /// Centred, non-wrapping format handed to every price-scale marker that DrawPriceLevel
        /// queues.
        /// </summary>
        private readonly StringFormat markerTextFormat;

        /// <summary>
        /// Labels queued by DrawPriceLevel during the current Draw. The list is cleared near the
        /// start of each Draw that gets past its guards, so it holds labels for one pass only.
        /// </summary>
        private List<PriceLevelLabelItem> labelItems = new List<PriceLevelLabelItem>();

        /// <summary>
        /// Cached period levels, NaN until CalculateHighAndLow fills them. DrawPriceLevel returns
        /// early when the converted value is NaN, so a level with no data gets neither a line nor a
        /// label.
        /// </summary>
        private double dayOpen = double.NaN;
        private double dayHigh = double.NaN;
        private double dayMiddle = double.NaN;
        private double dayLow = double.NaN;
        private double prevDayMiddle = double.NaN;
        private double prevDayOpen = double.NaN;
        private double prevDayHigh = double.NaN;
        private double prevDayLow = double.NaN;
        /// <summary>
        /// Written only when the history holds at least two bars; with a single bar it keeps
        /// whatever value it had before.
        /// </summary>
        private double prevClose = double.NaN;
        /// <summary>
        /// The week and month Middle values are the midpoint of the period's high and low, while
        /// the day Middle values come from a single bar's Median.
        /// </summary>
        private double weekOpen = double.NaN;
        private double weekHigh = double.NaN;
        private double weekMiddle = double.NaN;
        private double weekLow = double.NaN;
        private double prevWeekOpen = double.NaN;
        private double prevWeekHigh = double.NaN;
        private double prevWeekMiddle = double.NaN;
        private double prevWeekLow = double.NaN;
        private double monthOpen = double.NaN;
        private double monthHigh = double.NaN;
        private double monthMiddle = double.NaN;
        private double monthLow = double.NaN;
        private double prevMonthOpen = double.NaN;
        private double prevMonthHigh = double.NaN;
        private double prevMonthMiddle = double.NaN;
        private double prevMonthLow = double.NaN;

        public override bool UseInAutoScale { get; set; }
        /// <summary>
        /// Indicates whether High should be visible
        /// </summary>
        public bool HighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Low should be visible
        /// </summary>
        public bool LowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. High should be visible
        /// </summary>
        public bool PrevHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. Low should be visible
        /// </summary>
        public bool PrevLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether week Open should be visible
        /// </summary>
        public bool WeekOpenVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether week High should be visible
        /// </summary>
        public bool WeekHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether week Middle should be visible
        /// </summary>
        public bool WeekMiddleVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether week Low should be visible
        /// </summary>
        public bool WeekLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. week Open should be visible
        /// </summary>
        public bool PrevWeekOpenVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. week High should be visible
        /// </summary>
        public bool PrevWeekHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. week Middle should be visible
        /// </summary>
        public bool PrevWeekMiddleVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. week Low should be visible
        /// </summary>
        public bool PrevWeekLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether month Open should be visible
        /// </summary>
        public bool MonthOpenVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether monthl High should be visible
        /// </summary>
        public bool MonthHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether  month Middle should be visible
        /// </summary>
        public bool MonthMiddleVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether month Low should be visible
        /// </summary>
        public bool MonthLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. month Open should be visible
        /// </summary>
        public bool PrevMonthOpenVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. month Low should be visible
        /// </summary>
        public bool PrevMonthLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. month Middle should be visible
        /// </summary>
        public bool PrevMonthMiddleVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether prev. month High should be visible
        /// </summary>
        public bool PrevMonthHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Prev. Close should be visible
        /// </summary>
        public bool PrevCloseVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Settlement Price should be visible
        /// </summary>
        public bool SettlementPriceVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Prev. Settlement price should be visible
        /// </summary>
        public bool PrevSettlementPriceVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Price Limit High should be visible
        /// </summary>
        public bool PriceLimitHighVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Price Limit Low should be visible
        /// </summary>
        public bool PriceLimitLowVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Open Price should be visible
        /// </summary>
        public bool OpenPriceVisible { get; set; } = false;
        /// <summary>
        /// Indicates whether Prev Open Price should be visible
        /// </summary>
        public bool PrevOpenPriceVisible { get; set; } = false;

        /// <summary>
        /// Indicates whether Middle Price should be visible
        /// </summary>
        public bool MiddlePriceVisible { get; set; } = false;
        /// <summary>
        /// Indicates whether Prev Middle Price should be visible
        /// </summary>
        public bool PrevMiddlePriceVisible { get; set; } = false;
        /// <summary>
        /// Визначає, чи зараз завантажуються історичні дані.
        /// </summary>
        private bool IsHistoricalDataLoading
        {
            // Only the Running status counts. A task still waiting to be scheduled, or one that
            // has finished, faulted or been cancelled, reads as not loading, and Draw then draws
            // the historical levels from whatever values are cached.
            get => this.loading_task != null && this.loading_task.Status == TaskStatus.Running;
        }
        /// <summary>
        /// Defines where the price level lines will be rendered: in the background or in the foreground
        /// </summary>
        private bool MoveToBackground
        {
            get => this.moveToBackground;
            set => this.moveToBackground = value;
        }
        /// <summary>
        /// Builds the marker format and every level item, then applies theme colours and localized
        /// texts so the items are ready before the first Draw.
        /// </summary>
        public ChartPriceLevelsRenderer(Chart chart)
        {
            // The renderer starts visible, with lines drawn in the foreground pass; the Settings
            // setter can change both.
            this.Visible = true;
            this.MoveToBackground = false;
            this.markerTextFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };
            // Kept so DrawPriceLevel, FindMinMax and the Settings commands can reach the
            // instrument, the series settings and the overlays.
            this.chart = chart;
            // Each item gets three constructor arguments and a SortIndex in steps of 10. The
            // assignment expressions store each item in its named field while also adding it to
            // the list. The low-type items and the lower price limit get LabelPosition Below,
            // which DrawBorderFor uses to place their labels under the line.
            this.priceLevelItems = new List<PriceLevelItem>()
            {
                (this.OpenPriceItem = new PriceLevelItem(g.pe.쒹쓟(), g.pe.쒹쒣(), g.pe.쓀쒱()) { SortIndex = 10 }),
                (this.HighItem = new PriceLevelItem(g.pe.쒁쓮(), g.pe.쒹쓆(), g.pe.쒁쓮()) { SortIndex = 20 }),
                (this.MiddleItem = new PriceLevelItem(g.pe.쓺쒙(), g.pe.쒹쓲(), g.pe.쓺쒙()) { SortIndex = 30 }),
                (this.LowItem = new PriceLevelItem(g.pe.쒁쑾(), g.pe.쒹쓥(), g.pe.쒁쑾()) { SortIndex = 40, LabelPosition = LabelVerticalPosition.Below }),

                (this.WeekOpenItem = new PriceLevelItem(g.pe.쒹쒺(), g.pe.쒹쒧(), g.pe.쒹쓚()) {SortIndex = 50 }),
                (this.WeekHighItem = new PriceLevelItem(g.pe.쒹쓣(), g.pe.쒹쒭(), g.pe.쒹쓇()) {SortIndex = 60 }),
                (this.WeekMiddleItem = new PriceLevelItem(g.pe.쒹쒚(), g.pe.쒹쓊(), g.pe.쒹쒈()) {SortIndex = 70 }),
                (this.WeekLowItem = new PriceLevelItem(g.pe.쒹쒼(), g.pe.쒹쓰(), g.pe.쒹쒶()) {SortIndex = 80, LabelPosition = LabelVerticalPosition.Below }),

                (this.MonthOpenItem = new PriceLevelItem(g.pe.쒹쒛(), g.pe.쒹쒕(), g.pe.쒹쓙()) {SortIndex = 90 }),
                (this.MonthHighItem = new PriceLevelItem(g.pe.쒹쒔(), g.pe.쒹쒾(), g.pe.쒹쒃()) {SortIndex = 100 }),
                (this.MonthMiddleItem = new PriceLevelItem(g.pe.쒹쓅(), g.pe.쒹쓬(), g.pe.쒹쒰()) {SortIndex = 110 }),
                (this.MonthLowItem = new PriceLevelItem(g.pe.쒹쓁(), g.pe.쒹쒝(), g.pe.쒹쓦()) {SortIndex = 120, LabelPosition = LabelVerticalPosition.Below }),

                (this.PrevOpenPriceItem = new PriceLevelItem(g.pe.쒹쒂(), g.pe.쒹쒩(), g.pe.쒹쓉()) {SortIndex = 130 }),
                (this.PrevHighItem = new PriceLevelItem(g.pe.쒹쒘(), g.pe.쒹쑿(), g.pe.쒹쒠()) {SortIndex = 140 }),
                (this.PrevMiddleItem = new PriceLevelItem(g.pe.쒹쒯(), g.pe.쒹쒒(), g.pe.쒹쓕()) {SortIndex = 150 }),
                (this.PrevLowItem = new PriceLevelItem(g.pe.쒹쒞(), g.pe.쒹쓋(), g.pe.쒜쒵()) {SortIndex = 160, LabelPosition = LabelVerticalPosition.Below }),

                (this.PrevCloseItem = new PriceLevelItem(g.pe.쒁쓤(), g.pe.쒜쓢(), g.pe.쒜쓀()) {SortIndex = 170 }),
                (this.PrevSettlementPriceItem = new PriceLevelItem(g.pe.쒁쒏(), g.pe.쒜쓴(), g.pe.쒜쒇()) {SortIndex = 180 }),
                (this.PrevWeekOpenItem = new PriceLevelItem(g.pe.쒜쑻(), g.pe.쒜쒁(), g.pe.쒜쓺()) {SortIndex = 190 }),
                (this.PrevWeekHighItem = new PriceLevelItem(g.pe.쒜쓠(), g.pe.쒜쒤(), g.pe.쒜쓖()) {SortIndex = 200 }),

                (this.PrevWeekMiddleItem = new PriceLevelItem(g.pe.쒜쓯(), g.pe.쒜쒉(), g.pe.쒜쒊()) {SortIndex = 210 }),
                (this.PrevWeekLowItem = new PriceLevelItem(g.pe.쒜쓏(), g.pe.쒜쒹(), g.pe.쒜쒜()) {SortIndex = 220, LabelPosition = LabelVerticalPosition.Below }),
                (this.PrevMonthOpenItem = new PriceLevelItem(g.pe.쒜쒌(), g.pe.쒜쒿(), g.pe.쒜쓮()) {SortIndex = 230 }),
                (this.PrevMonthHighItem = new PriceLevelItem(g.pe.쒜쑾(), g.pe.쒜쓎(), g.pe.쒜쓤()) {SortIndex = 240 }),
                (this.PrevMonthMiddleItem = new PriceLevelItem(g.pe.쒜쒮(), g.pe.쒜쒏(), g.pe.쒜쒥()) {SortIndex = 250 }),
                (this.PrevMonthLowItem = new PriceLevelItem(g.pe.쒜쒀(), g.pe.쒜쒍(), g.pe.쒜쑽()) {SortIndex = 260, LabelPosition = LabelVerticalPosition.Below }),

                (this.PriceLimitHighItem = new PriceLevelItem(g.pe.쒜쓈(), g.pe.쒜쓛(), g.pe.쒜쓛()) {SortIndex = 270 }),
                (this.PriceLimitLowItem = new PriceLevelItem(g.pe.쒜쓸(), g.pe.쒜쒄(), g.pe.쒜쒄()) {SortIndex = 280, LabelPosition = LabelVerticalPosition.Below }),
            };

            // Theme first, then localization. The constructor passes apply as true, and
            // ThemeChanged forwards to each item without reading it.
            this.ThemeChanged(true);
            this.Localize();
        }

        /// <summary>
        /// Localization
        /// </summary>
        public override void Localize()
        {
            // Each item localizes its own texts; the constructor calls this once, right after
            // ThemeChanged.
            this.priceLevelItems.ForEach(e => e.Localize());
        }

        /// <summary>
        /// Processes color of interface elements when changing themes
        /// </summary>
        /// <param name="apply"></param>
        public override void ThemeChanged(bool apply)
        {
            // Forwards the theme change to every item in priceLevelItems, in list order.
            this.priceLevelItems.ForEach(e => e.OnThemeChanged());
        }



        /// <summary>
        /// Handles the mouse move event and stores the position of the mouse pointer
        /// when the High, Low or Prev Close level is visible.
        /// </summary>
        /// <param name="e">The ChartMouseNativeEventArgs object containing the mouse event data.</param>
        /// <returns>The base class's result.</returns>
        public override bool ProcessMouseMove(ChartMouseNativeEventArgs e)
        {
            // Only the High, Low and Prev Close flags gate pointer tracking. With only other
            // levels enabled, the position is not stored and no repaint is requested.
            if (!this.HighVisible && !this.LowVisible && !this.PrevCloseVisible)
            {
                return base.ProcessMouseMove(e);
            }

            // Stores the position and requests a repaint on every move while one of these three
            // levels is enabled. The base handling runs in both branches, so its result is what
            // the caller sees.
            this.mousePoint = new Point(e.X, e.Y);
            e.NeedRedraw = true;
            return base.ProcessMouseMove(e);
        }

        /// <summary>
        /// Converts the value to the data type of the series and formats it.
        /// </summary>
        /// <param name="series">The main series of the chart.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="text">The formatted value.</param>
        private void ConvertValue(ChartCashItemSeries series, ref double value, out string text)
        {
            // Moves a price into the coordinate space the main series is drawn in, so GetScreenY
            // in DrawPriceLevel places the line level with the bars. It also produces the text
            // used by labels and markers.
            switch (this.chart.cashItemSeriesSettings.DataType)
            {
                // Absolute leaves value untouched and formats it with the instrument's price
                // formatting.
                case ChartCashItemSeriesDataType.Absolute:
                    text = this.chart.Instrument.FormatPrice(value);
                    return;
                // Relative replaces value with the converter's result, then formats that number
                // with a fixed numeric format and a suffix rather than with the price formatter.
                case ChartCashItemSeriesDataType.Relative:
                    value = series.settings.relativeDataConverter.Calculate(value);
                    text = value.ToString(g.pe.쓀쒖()) + g.pe.쒇쓤();
                    return;
                // Log converts value into log space for positioning but builds the text from the
                // reverted value, so the label shows a price while the line uses the log
                // coordinate.
                case ChartCashItemSeriesDataType.Log:
                    value = series.settings.logDataConverter.Calculate(value);
                    text = this.chart.Instrument.FormatPrice(series.settings.logDataConverter.Revert(value));
                    return;
                // Any other data type leaves value as it came and returns empty text, so label
                // formats that include the value show no number.
                default:
                    text = string.Empty;
                    return;
            }
        }

        /// <summary>
        /// Draws the chart price levels.
        /// </summary>
        /// <param name="gr">The Graphics object to draw on.</param>
        /// <param name="window">The ChartWindow object representing the chart window.</param>
        /// <param name="windowsContainer">The ChartWindowsContainerBase object representing the windows container.</param>
        /// <param name="advParams">Additional parameters for drawing the chart.</param>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            // There are three early exits: the renderer is hidden, no level is enabled, or the
            // drawing parameters are not of the expected type. In each case nothing is drawn and
            // labelItems keeps its previous contents.
            if (!this.Visible)
            {
                return;
            }
            if (!this.IsAnyPriceLevelActive())
            {
                return;
            }
            if (advParams is not ChartRendererDrawingAdvancedParams advancedParams)
            {
                return;
            }
            this.isHighLabelHovered = false;
            this.isLowLabelHovered = false;

            // All three must hold: a main price renderer in the parameters, a symbol, and a main
            // series on the chart. Otherwise the whole drawing step is skipped and the clip is
            // never touched.
            if (advancedParams.MainPriceRenderer is ChartMainPriceRenderer r
            && advancedParams.Symbol != null
            && this.chart.MainCashItemSeries is { } item)
            {
                Rectangle rectangle = window.ClientRectangle;
                // Cleared before DrawPriceLevel queues this pass's labels, so labels from a
                // previous pass never reach the drawing loop below.
                this.labelItems.Clear();
                // Bar width is processed here, and both of its out results are discarded.
                ChartMainPriceRenderer.ProcessBarWidth(window, out int _, out int _, false);

                // Clips to the client area so lines and labels stop at the window edge; ResetClip
                // at the end of the block undoes it.
                gr.SetClip(rectangle);

                // The server date at midnight is the anchor for how much daily history the enabled
                // levels need.
                DateTime date = advancedParams.Symbol.Connection.ServerTime.Date;
                // Default lookback when only day-based levels are enabled: three days before the
                // server date, which on a Monday reaches back to the Friday.
                DateTime minValue = date.AddDays(-3);
                // These checks run in ascending depth, and the month block keeps an earlier,
                // deeper value, so the deepest visible period sets minValue. Reordering them would
                // make the load too short.
                if (WeekOpenVisible || WeekHighVisible || WeekLowVisible || WeekMiddleVisible)
                {
                    // Goes back to the Sunday before the current week's Monday. On a Wednesday
                    // GetDayOfWeek returns 2, so this is 3 days back.
                    minValue = date.AddDays(-this.GetDayOfWeek(date) - 1);
                }

                if (PrevWeekOpenVisible || PrevWeekHighVisible || PrevWeekLowVisible || PrevWeekMiddleVisible)
                {
                    // One week further back. On a Wednesday this is 10 days back, the Sunday
                    // before the previous week's Monday.
                    minValue = date.AddDays(-this.GetDayOfWeek(date) - 1).AddDays(-7);
                }

                if (MonthOpenVisible || MonthHighVisible || MonthMiddleVisible || MonthLowVisible)
                {
                    // A date minus its own day number is the last day of the previous month; for
                    // example the 15th minus 15 days. The earlier of that and the current minValue
                    // is kept.
                    minValue = date.AddDays(-date.Day) < minValue ? date.AddDays(-date.Day) : minValue;
                }

                if (PrevMonthOpenVisible || PrevMonthHighVisible || PrevMonthMiddleVisible || PrevMonthLowVisible)
                {
                    // Takes the last day of the previous month and moves it back one month, which
                    // lands before the previous month's first day. This step assigns directly
                    // rather than comparing with minValue.
                    minValue = date.AddDays(-date.Day).AddMonths(-1);
                }

                // Reloads when no history is held, when the held range starts after the needed
                // minimum, or when the chart's instrument differs from the one the history was
                // loaded for.
                if (this.history == null || this.history.FromTime > minValue || this.history.Symbol != this.chart.Instrument)
                {
                    // A running load is not restarted. The next Draw after that load finishes
                    // tests the condition again.
                    if (!IsHistoricalDataLoading)
                    {
                        // Starts the background load; the levels drawn below still come from the
                        // cached fields until the load completes.
                        this.LoadLastDayHistoryHighAndLowLevel(minValue);
                    }
                }

                //Only draw lines if data is loaded
                if (!this.IsHistoricalDataLoading)
                {
                    // Levels are queued in this order, which becomes the order of labelItems. That
                    // order is the order the labels are drawn in and the order CheckLabelItem
                    // scans for overlaps.
                    if (OpenPriceVisible)
                    {
                        // Each historical level passes its cached field as val. DrawPriceLevel
                        // reads val!.Value for these types, so the argument must be supplied.
                        this.DrawPriceLevel(HighLowType.Open, gr, window, advancedParams, this.dayOpen);
                    }

                    if (HighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.High, gr, window, advancedParams, this.dayHigh);
                    }

                    if (MiddlePriceVisible)
                    {
                        this.DrawPriceLevel(HighLowType.Middle, gr, window, advancedParams, this.dayMiddle);
                    }

                    if (LowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.Low, gr, window, advancedParams, this.dayLow);
                    }

                    if (PrevOpenPriceVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevOpen, gr, window, advancedParams, this.prevDayOpen);
                    }

                    if (PrevMiddlePriceVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevMiddle, gr, window, advancedParams, this.prevDayMiddle);
                    }

                    if (PrevHighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevHigh, gr, window, advancedParams, this.prevDayHigh);
                    }

                    if (PrevLowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevLow, gr, window, advancedParams, this.prevDayLow);
                    }

                    if (PrevCloseVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevClose, gr, window, advancedParams, this.prevClose);
                    }


                    if (WeekOpenVisible)
                    {
                        this.DrawPriceLevel(HighLowType.WeekOpen, gr, window, advancedParams, this.weekOpen);
                    }

                    if (WeekHighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.WeekHigh, gr, window, advancedParams, this.weekHigh);
                    }

                    if (WeekMiddleVisible)
                    {
                        this.DrawPriceLevel(HighLowType.WeekMiddle, gr, window, advancedParams, this.weekMiddle);
                    }

                    if (WeekLowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.WeekLow, gr, window, advancedParams, this.weekLow);
                    }

                    if (PrevWeekOpenVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevWeekOpen, gr, window, advancedParams, this.prevWeekOpen);
                    }

                    if (PrevWeekHighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevWeekHigh, gr, window, advancedParams, this.prevWeekHigh);
                    }

                    if (PrevWeekMiddleVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevWeekMiddle, gr, window, advancedParams, this.prevWeekMiddle);
                    }

                    if (PrevWeekLowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevWeekLow, gr, window, advancedParams, this.prevWeekLow);
                    }

                    if (MonthOpenVisible)
                    {
                        this.DrawPriceLevel(HighLowType.MonthOpen, gr, window, advancedParams, this.monthOpen);
                    }

                    if (MonthHighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.MonthHigh, gr, window, advancedParams, this.monthHigh);
                    }

                    if (MonthMiddleVisible)
                    {
                        this.DrawPriceLevel(HighLowType.MonthMiddle, gr, window, advancedParams, this.monthMiddle);
                    }

                    if (MonthLowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.MonthLow, gr, window, advancedParams, this.monthLow);
                    }

                    if (PrevMonthOpenVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevMonthOpen, gr, window, advancedParams, this.prevMonthOpen);
                    }

                    if (PrevMonthHighVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevMonthHigh, gr, window, advancedParams, this.prevMonthHigh);
                    }

                    if (PrevMonthMiddleVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevMonthMiddle, gr, window, advancedParams, this.prevMonthMiddle);
                    }

                    if (PrevMonthLowVisible)
                    {
                        this.DrawPriceLevel(HighLowType.PrevMonthLow, gr, window, advancedParams, this.prevMonthLow);
                    }
                }

                // Price limits and the previous settlement come straight from the symbol, so they
                // are drawn even while history is loading, but only when the symbol reports a
                // number.
                if (PriceLimitHighVisible && !double.IsNaN(advancedParams.Symbol.TopPriceLimit))
                {
                    this.DrawPriceLevel(HighLowType.TopPriceLimit, gr, window, advancedParams);
                }

                if (PriceLimitLowVisible && !double.IsNaN(advancedParams.Symbol.BottomPriceLimit))
                {
                    this.DrawPriceLevel(HighLowType.BottomPriceLimit, gr, window, advancedParams);
                }

                if (PrevSettlementPriceVisible && !double.IsNaN(advancedParams.Symbol.PrevSettlement))
                {
                    this.DrawPriceLevel(HighLowType.PrevSettlementPrice, gr, window, advancedParams);
                }

                // Anti-aliasing for the rounded label boxes; the previous mode is saved here and
                // restored after the loop.
                SmoothingMode smoothingMode = gr.SmoothingMode;
                gr.SmoothingMode = SmoothingMode.AntiAlias;

                // -1 marks that no day or previous-day High or Low label has been drawn yet in
                // this pass.
                int prevHighRightBorder = -1;
                int prevLowRightBorder = -1;

                // Labels are drawn after all lines in this call, so they paint over them. Each
                // type group decides whether its label is drawn.
                for (int k = 0; k < this.labelItems.Count; k++)
                {
                    bool draw = false;
                    switch (this.labelItems[k].Type)
                    {
                        // High-type and low-type labels, for every period, are always drawn.
                        case HighLowType.High:
                        case HighLowType.PrevHigh:
                        case HighLowType.WeekHigh:
                        case HighLowType.PrevWeekHigh:
                        case HighLowType.MonthHigh:
                        case HighLowType.PrevMonthHigh:

                            draw = true;
                            break;

                        case HighLowType.Low:
                        case HighLowType.PrevLow:
                        case HighLowType.WeekLow:
                        case HighLowType.PrevWeekLow:
                        case HighLowType.MonthLow:
                        case HighLowType.PrevMonthLow:

                            draw = true;
                            break;

                        // Centred types call CheckLabelItem twice. For these types it ignores the
                        // border argument and always returns true, but the first call may move the
                        // label's Y, and the second call tests the moved position again.
                        case HighLowType.PrevClose:
                        case HighLowType.SettlementPrice:
                        case HighLowType.PrevSettlementPrice:
                        case HighLowType.Open:
                        case HighLowType.PrevOpen:
                        case HighLowType.Middle:
                        case HighLowType.PrevMiddle:
                        case HighLowType.WeekMiddle:
                        case HighLowType.MonthMiddle:
                        case HighLowType.PrevWeekMiddle:
                        case HighLowType.PrevMonthMiddle:
                        case HighLowType.WeekOpen:
                        case HighLowType.MonthOpen:
                        case HighLowType.PrevWeekOpen:
                        case HighLowType.PrevMonthOpen:
                            draw = this.CheckLabelItem(prevHighRightBorder, this.labelItems[k])
                                   && this.CheckLabelItem(prevLowRightBorder, this.labelItems[k]);
                            break;
                        case HighLowType.TopPriceLimit:
                        case HighLowType.BottomPriceLimit:

                            //Always draw

                            draw = true;
                            break;
                        // Types not listed here skip the rest of the loop body without drawing.
                        default:
                            continue;
                    }

                    if (draw)
                    {
                        this.DrawBorderFor(gr, this.labelItems[k]);
                        // Only the day and previous-day High and Low record a border; the week and
                        // month variants do not. The stored value is the label's left edge.
                        if (this.labelItems[k].Type == HighLowType.High || this.labelItems[k].Type == HighLowType.PrevHigh)
                        {
                            prevHighRightBorder = this.labelItems[k].LeftBorder;
                        }
                        else if (this.labelItems[k].Type == HighLowType.Low || this.labelItems[k].Type == HighLowType.PrevLow)
                        {
                            prevLowRightBorder = this.labelItems[k].LeftBorder;
                        }
                    }
                }

                gr.SmoothingMode = smoothingMode;
                gr.ResetClip();
            }
        }



        /// <summary>
        ///     Determines if any price level is active.
        /// </summary>
        /// <returns>True if any price level is active, otherwise false.</returns>
        public bool IsAnyPriceLevelActive()
        {
            // True when any level flag is set, including SettlementPriceVisible. Draw returns at
            // once when this is false.
            return HighVisible ||
               LowVisible ||
               PrevCloseVisible ||
               SettlementPriceVisible ||
               PrevSettlementPriceVisible ||
               PriceLimitHighVisible ||
               PriceLimitLowVisible ||
               OpenPriceVisible ||
               PrevOpenPriceVisible ||
               PrevHighVisible ||
               PrevLowVisible ||
               WeekHighVisible ||
               WeekLowVisible ||
               PrevWeekHighVisible ||
               PrevWeekLowVisible ||
               MonthHighVisible ||
               MonthLowVisible ||
               MiddlePriceVisible ||
               PrevMiddlePriceVisible ||
               PrevMonthHighVisible ||
               PrevMonthLowVisible ||
               WeekMiddleVisible ||
               PrevWeekMiddleVisible ||
               MonthMiddleVisible ||
               PrevMonthMiddleVisible ||
               WeekOpenVisible ||
               PrevWeekOpenVisible ||
               MonthOpenVisible ||
               PrevMonthOpenVisible;
        }


        /// <summary>
        /// Draws a price level on the chart.
        /// </summary>
        /// <param name="type">The type of price level to draw.</param>
        /// <param name="gr">The graphics object used for drawing.</param>
        /// <param name="window">The chart window where the price level will be drawn.</param>
        /// <param name="d">The parameters for drawing advanced aspects of the chart.</param>
        /// <param name="val">The value of the price level (optional).</param>
        private void DrawPriceLevel(HighLowType type, Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams d, double? val = null)
        {
            // Maps the type to its value source and style item, converts the value, then draws the
            // line, queues a label and, if enabled, queues a price-scale marker.
            ChartCashItemSeries item = this.chart.MainCashItemSeries;
            double value = double.NaN;
            string text = string.Empty;
            PriceLevelItem priceLevelItem = null;
            // Historical types take val, while the limits and previous settlement read the symbol
            // and ignore val. A type with no case here, such as SettlementPrice, leaves
            // priceLevelItem null, and the method returns right after conversion.
            switch (type)
            {
                case HighLowType.PrevClose:
                    value = val!.Value;
                    priceLevelItem = this.PrevCloseItem;
                    break;
                case HighLowType.PrevSettlementPrice:
                    value = d.Symbol.PrevSettlement;
                    priceLevelItem = this.PrevSettlementPriceItem;
                    break;
                case HighLowType.Low:
                    value = val!.Value;
                    priceLevelItem = this.LowItem;
                    break;
                case HighLowType.High:
                    value = val!.Value;
                    priceLevelItem = this.HighItem;
                    break;
                case HighLowType.PrevLow:
                    value = val!.Value;
                    priceLevelItem = this.PrevLowItem;
                    break;
                case HighLowType.PrevHigh:
                    value = val!.Value;
                    priceLevelItem = this.PrevHighItem;
                    break;
                case HighLowType.WeekLow:
                    value = val!.Value;
                    priceLevelItem = this.WeekLowItem;
                    break;
                case HighLowType.WeekHigh:
                    value = val!.Value;
                    priceLevelItem = this.WeekHighItem;
                    break;
                case HighLowType.PrevWeekLow:
                    value = val!.Value;
                    priceLevelItem = this.PrevWeekLowItem;
                    break;
                case HighLowType.PrevWeekHigh:
                    value = val!.Value;
                    priceLevelItem = this.PrevWeekHighItem;
                    break;
                case HighLowType.MonthLow:
                    value = val!.Value;
                    priceLevelItem = this.MonthLowItem;
                    break;
                case HighLowType.MonthHigh:
                    value = val!.Value;
                    priceLevelItem = this.MonthHighItem;
                    break;
                case HighLowType.PrevMonthLow:
                    value = val!.Value;
                    priceLevelItem = this.PrevMonthLowItem;
                    break;
                case HighLowType.PrevMonthHigh:
                    value = val!.Value;
                    priceLevelItem = this.PrevMonthHighItem;
                    break;
                case HighLowType.TopPriceLimit:
                    value = d.Symbol.TopPriceLimit;
                    priceLevelItem = this.PriceLimitHighItem;
                    break;
                case HighLowType.BottomPriceLimit:
                    value = d.Symbol.BottomPriceLimit;
                    priceLevelItem = this.PriceLimitLowItem;
                    break;
                case HighLowType.Open:
                    value = val!.Value;
                    priceLevelItem = this.OpenPriceItem;
                    break;
                case HighLowType.PrevOpen:
                    value = val!.Value;
                    priceLevelItem = this.PrevOpenPriceItem;
                    break;
                case HighLowType.Middle:
                    value = val!.Value;
                    priceLevelItem = this.MiddleItem;
                    break;
                case HighLowType.WeekMiddle:
                    value = val!.Value;
                    priceLevelItem = this.WeekMiddleItem;
                    break;
                case HighLowType.MonthMiddle:
                    value = val!.Value;
                    priceLevelItem = this.MonthMiddleItem;
                    break;
                case HighLowType.PrevMiddle:
                    value = val!.Value;
                    priceLevelItem = this.PrevMiddleItem;
                    break;
                case HighLowType.PrevWeekMiddle:
                    value = val!.Value;
                    priceLevelItem = this.PrevWeekMiddleItem;
                    break;
                case HighLowType.PrevMonthMiddle:
                    value = val!.Value;
                    priceLevelItem = this.PrevMonthMiddleItem;
                    break;
                case HighLowType.WeekOpen:
                    value = val!.Value;
                    priceLevelItem = this.WeekOpenItem;
                    break;
                case HighLowType.PrevWeekOpen:
                    value = val!.Value;
                    priceLevelItem = this.PrevWeekOpenItem;
                    break;
                case HighLowType.MonthOpen:
                    value = val!.Value;
                    priceLevelItem = this.MonthOpenItem;
                    break;
                case HighLowType.PrevMonthOpen:
                    value = val!.Value;
                    priceLevelItem = this.PrevMonthOpenItem;
                    break;
            }

            // Conversion runs before the NaN check, so the converted value decides whether
            // anything is drawn.
            this.ConvertValue(item, ref value, out text);
            if (double.IsNaN(value) || priceLevelItem == null)
            {
                return;
            }

            // The pen, alignment, font and offset all come from the item, so each level is styled
            // only through its own settings.
            Pen pen = priceLevelItem.LinePen;
            NativeAlignment labelAlignment = priceLevelItem.LabelAlignment;
            Font labelFont = priceLevelItem.LabelFont;
            int labelOffset = priceLevelItem.LabelOffset;
            // Screen Y of the converted value, which is why ConvertValue must run first.
            double screenY = window.PointsConverter.GetScreenY(value);
            // There are three custom-label variants: bare, followed by a separator, or preceded by
            // one. Each is empty when the item has no custom label, so CustomLabelAndValue then
            // shows only the value.
            string customLabel = (string.IsNullOrEmpty(priceLevelItem.CustomLabel) ? "" : priceLevelItem.CustomLabel);
            string customLabelAndSeparator = (string.IsNullOrEmpty(priceLevelItem.CustomLabel) ? "" : (priceLevelItem.CustomLabel + g.pe.쓀쒅()));
            string separatorAndCustomLabel = (string.IsNullOrEmpty(priceLevelItem.CustomLabel) ? "" : (g.pe.쒀() + priceLevelItem.CustomLabel));
            string label = priceLevelItem.Label;
            // Builds the label text from the item's format. An unknown format gives empty text,
            // and DrawBorderFor then draws no box for it.
            string labelText = priceLevelItem.LabelDataFormat switch
            {
                LabelDataFormat.Label => label,
                LabelDataFormat.LabelAndValue => label + g.pe.쓀쒅() + text,
                LabelDataFormat.CustomLabel => customLabel,
                LabelDataFormat.CustomLabelAndValue => customLabelAndSeparator + text,
                LabelDataFormat.LabelAndCustomLabel => label + g.pe.쒀() + customLabel,
                LabelDataFormat.LabelAndCustomLabelAndValue => label + separatorAndCustomLabel + g.pe.쓀쒅() + text,
                _ => string.Empty,
            };

            // The measured size is truncated to whole pixels for the layout below.
            SizeF textSize = gr.MeasureString(labelText, labelFont);
            int textWidth = (int)textSize.Width;
            int textHeight = (int)textSize.Height;
            // When the active overlay draws its own price scale, left-aligned labels start to the
            // right of that scale's width.
            int overlayScaleWidth = 0;
            if (this.chart.ActiveOverlay != null && this.chart.ActiveOverlay.SeparateScale && this.chart.ActiveOverlay.PriceScaleRenderer != null)
            {
                overlayScaleWidth = this.chart.ActiveOverlay.PriceScaleRenderer.Rectangle.Width;
            }

            // Six pixels of padding. DrawBorderFor adds the same 6 to the box width, so the box
            // and this layout agree.
            int labelWidth = textWidth + 6;
            // Screen X where the main price scale begins; right-aligned labels end one pixel
            // before it.
            int priceScaleLeft = window.Rectangle.Right - window.PriceScaleRenderer.Rectangle.Width;
            // LabelOffset is a percentage of priceScaleLeft minus the label width. With
            // priceScaleLeft 800, labelWidth 60 and offset 50: (800 - 60) * 50 / 100 = 370. With a
            // window X of 0 and no overlay, Left gives x = 371 and Right gives 800 - 60 - 370 - 1
            // = 369. Integer division truncates.
            int offset = (priceScaleLeft - labelWidth) * labelOffset / 100;
            // Alignments other than Left and Right put the label at the left edge after any
            // overlay scale and ignore the offset.
            int x = labelAlignment switch
            {
                NativeAlignment.Left => window.Rectangle.X + overlayScaleWidth + offset + 1,
                NativeAlignment.Right => priceScaleLeft - labelWidth - offset - 1,
                _ => window.Rectangle.X + overlayScaleWidth + 1,
            };

            // RightBorder is x plus the text width without padding, the height is the text height
            // plus 4, and Y is the line's screen position truncated to an integer. CheckLabelItem
            // may shift Y later.
            this.labelItems.Add(new PriceLevelLabelItem(type, priceLevelItem, x, x + textWidth, textHeight + 4, labelText, (int)screenY));

            // Without the drawing-type tag no line is drawn, but the label and marker below are
            // still queued.
            if (d.Tag.TryGetValue(ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType, out object drawingType))
            {
                ChartToolRendererDrawingType chartToolRendererDrawingType = (ChartToolRendererDrawingType)drawingType;
                // The && operators bind tighter than ||, so the line is drawn in the foreground
                // pass when MoveToBackground is false, or in the background pass when it is true.
                if (chartToolRendererDrawingType == ChartToolRendererDrawingType.Foreground && !this.MoveToBackground || chartToolRendererDrawingType == ChartToolRendererDrawingType.Background && this.MoveToBackground)
                {
                    // The line spans the window from one pixel inside each side, at the truncated
                    // screen Y.
                    gr.DrawLine(pen, window.Rectangle.X + 1, (int)screenY, window.Rectangle.Right - 1, (int)screenY);
                }
            }

            // The marker goes into the shared pointer list at low priority, carrying the converted
            // value, the item's marker brushes and the formatted text.
            if (priceLevelItem.IsMarkerVisible)
            {
                d.DrawPointers.Add(new DrawPricePointer(DrawPricePointerTypeEnum.LowPriority, value, priceLevelItem.MarkerBackBrush, priceLevelItem.MarkerFontBrush, text, null, null, this.markerTextFormat, -1, -1));
            }
        }



        /// <summary>
        /// Checks if the given label item is ok.
        /// </summary>
        /// <param name="prevBorder">The previous border value.</param>
        /// <param name="item">The label item to check.</param>
        /// <returns>True if the label item is not out of bounds, false otherwise.</returns>
        private bool CheckLabelItem(int prevBorder, PriceLevelLabelItem item)
        {
            // Centred types are nudged rather than hidden. The scan stops at the first queued
            // label that passes two tests: it starts less than 5 px after this label's right edge,
            // and its vertical span strictly contains this label's top or bottom. The label is
            // then shifted clear of it, and true is returned without touching isShown. A label
            // compared with itself never matches, because the tests are strict.
            if (item.Type is HighLowType.PrevClose or HighLowType.SettlementPrice or HighLowType.PrevSettlementPrice or HighLowType.Open or HighLowType.PrevOpen or HighLowType.Middle or HighLowType.PrevMiddle or HighLowType.WeekMiddle or HighLowType.PrevWeekMiddle or HighLowType.MonthMiddle or HighLowType.PrevMonthMiddle or HighLowType.WeekOpen or HighLowType.PrevWeekOpen or HighLowType.MonthOpen or HighLowType.PrevMonthOpen)
            {
                int yTop = item.GetYTop();
                int yBottom = item.GetYBottom();
                foreach (PriceLevelLabelItem otherItem in this.labelItems)
                {
                    int otherYBottom = otherItem.GetYBottom();
                    int otherYTop = otherItem.GetYTop();
                    if (item.RightBorder > otherItem.LeftBorder - 5)
                    {
                        // If this label's top lies inside the other span, it moves down until its
                        // top meets the other's bottom: a top of 95 inside 90..110 moves Y down by
                        // 15.
                        if (yTop > otherYTop && yTop < otherYBottom)
                        {
                            item.Y += otherYBottom - yTop;
                            return true;
                        }

                        // If the bottom lies inside the other span, the label moves up by the
                        // overlap: a bottom of 100 inside 90..110 moves Y up by 10.
                        if (yBottom > otherYTop && yBottom < otherYBottom)
                        {
                            item.Y -= yBottom - otherYTop;
                            return true;
                        }
                    }
                }
                // No overlap was found, so the label is marked shown and accepted.
                item.isShown = true;
                return true;
            }

            // Other types are accepted when no border has been recorded, or when their right edge
            // ends more than 5 px left of it. With prevBorder 300, a right edge of 294 passes and
            // 295 fails.
            if (prevBorder == -1 || item.RightBorder < prevBorder - 5)
            {
                item.isShown = true;
                return true;
            }
            item.isShown = false;
            return false;
        }

        /// <summary>
        ///     Draws a border for a given PriceLevelLabelItem.
        /// </summary>
        /// <param name="g">The Graphics object used for drawing.</param>
        /// <param name="item">The PriceLevelLabelItem to draw the border for.</param>
        private void DrawBorderFor(Graphics g, PriceLevelLabelItem item)
        {
            // Empty text, for example a custom-label format with no custom label set, draws no box
            // at all.
            if (string.IsNullOrEmpty(item.Text))
            {
                return;
            }

            // High-type labels with the top limit, low-type labels with the bottom limit, and
            // centred labels each pass their own edge filter and a further integer to
            // DrawRoundedRectangle. Any other type keeps None and 0.
            int num = 0;
            RectangleEdgeFilter edgeFilter = RectangleEdgeFilter.None;
            switch (item.Type)
            {
                case HighLowType.High:
                case HighLowType.TopPriceLimit:
                case HighLowType.PrevHigh:
                case HighLowType.WeekHigh:
                case HighLowType.PrevWeekHigh:
                case HighLowType.MonthHigh:
                case HighLowType.PrevMonthHigh:
                    edgeFilter = RectangleEdgeFilter.TopLeft | RectangleEdgeFilter.TopRight | RectangleEdgeFilter.BottomRight;
                    num = 1;
                    break;
                case HighLowType.Low:
                case HighLowType.BottomPriceLimit:
                case HighLowType.PrevLow:
                case HighLowType.WeekLow:
                case HighLowType.PrevWeekLow:
                case HighLowType.MonthLow:
                case HighLowType.PrevMonthLow:
                    edgeFilter = RectangleEdgeFilter.TopRight | RectangleEdgeFilter.BottomLeft | RectangleEdgeFilter.BottomRight;
                    num = 1;
                    break;
                case HighLowType.PrevClose:
                case HighLowType.SettlementPrice:
                case HighLowType.PrevSettlementPrice:
                case HighLowType.Open:
                case HighLowType.PrevOpen:
                case HighLowType.Middle:
                case HighLowType.PrevMiddle:
                case HighLowType.WeekMiddle:
                case HighLowType.MonthMiddle:
                case HighLowType.PrevWeekMiddle:
                case HighLowType.PrevMonthMiddle:
                case HighLowType.WeekOpen:
                case HighLowType.MonthOpen:
                case HighLowType.PrevWeekOpen:
                case HighLowType.PrevMonthOpen:
                    edgeFilter = RectangleEdgeFilter.All;
                    num = 0;
                    break;
            }

            // Position, line width, brushes and font come from the level's item, while the
            // borders, Y and height come from the queued label.
            PriceLevelItem priceLevelItem = item.PriceLevelItem;
            int v;
            // Box top by vertical position. With Y 200, Height 18, deltaY 2 and LineWidth 3: Above
            // gives 200 - 18 - 2 - 1 = 179, Middle gives 191, and Below gives 203. LineWidth / 2
            // is integer division.
            switch (priceLevelItem.LabelPosition)
            {
                case LabelVerticalPosition.Above:
                    v = item.Y - item.Height - item.deltaY - priceLevelItem.LineWidth / 2;
                    break;
                case LabelVerticalPosition.Middle:
                    v = item.Y - item.Height / 2;
                    break;
                case LabelVerticalPosition.Below:
                    v = item.Y + item.deltaY + priceLevelItem.LineWidth / 2;
                    break;
                default:
                    v = item.Y - item.Height / 2;
                    break;
            }

            // The width is RightBorder - LeftBorder + 6, that is, the text width plus the padding
            // used in DrawPriceLevel.
            Rectangle rectangle = new Rectangle(item.LeftBorder, v, item.RightBorder - item.LeftBorder + 6, item.Height);
            string text = item.Text;
            Brush labelBrush = priceLevelItem.LabelBrush;
            Pen pen = null;
            // Shared static format that centres the text inside the box.
            StringFormat aTextFormat = labelTextFormat;
            DrawHelper.DrawRoundedRectangle(g, rectangle, 5, text, labelBrush, priceLevelItem.LabelFontColor, pen, false, aTextFormat, priceLevelItem.LabelFont, edgeFilter, Point.Empty, num, 0);
        }



        /// <summary>
        /// Calculates the minimum and maximum values for the given chart window.
        /// </summary>
        /// <param name="min">The minimum value.</param>
        /// <param name="max">The maximum value.</param>
        /// <param name="window">The chart window.</param>
        /// <returns>
        ///   <c>true</c> if the calculation is successful; otherwise, <c>false</c>.
        /// </returns>
        public override bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            // Reports the instrument's current High and Low as this renderer's range, converted by
            // data type the same way ConvertValue converts prices. The result does not depend on
            // which levels are enabled.
            double high = this.chart.Instrument.High;
            double low = this.chart.Instrument.Low;
            switch (this.chart.cashItemSeriesSettings.DataType)
            {
                case ChartCashItemSeriesDataType.Absolute:
                    min = low;
                    max = high;
                    break;
                // Relative and Log use the converters on the chart's series settings; ConvertValue
                // reads the converters from the series passed to it.
                case ChartCashItemSeriesDataType.Relative:
                    min = this.chart.cashItemSeriesSettings.relativeDataConverter.Calculate(low);
                    max = this.chart.cashItemSeriesSettings.relativeDataConverter.Calculate(high);
                    break;
                case ChartCashItemSeriesDataType.Log:
                    min = this.chart.cashItemSeriesSettings.logDataConverter.Calculate(low);
                    max = this.chart.cashItemSeriesSettings.logDataConverter.Calculate(high);
                    break;
                default:
                    min = low;
                    max = high;
                    break;
            }

            // The method returns true on every path, whatever the values are.
            return true;
        }

        /// <summary>
        /// Cancels any load and releases the history before clearing chart. Cancelling first means
        /// a load that has not yet started never runs its delegate.
        /// </summary>
        public override void Dispose()
        {
            this.CancelHistoricalDataTask();
            this.chart = null;
            base.Dispose();
        }




        /// <summary>
        ///     Отримує або встановлює список налаштувань елементів налаштувань.
        /// </summary>
        public override IList<SettingItem> Settings

        {
            get
            {
                // Starts from the base settings, adds the plugin-only visibility toggle and the
                // background toggle, then adds one group per level whose matching chart command is
                // visible. Everything is wrapped in one outer group whose key the setter looks
                // for.
                IList<SettingItem> settings = base.Settings;
                // This key and the background key below are the ones the setter reads back for
                // Visible and MoveToBackground.
                settings.Add(new SettingItemBoolean(g.pe.쑽(), this.Visible)
                {
                    VisibilityMode = VisibilityMode.OnlyPlugins
                });
                settings.Add(new SettingItemBoolean(g.pe.쓴쒡(), this.MoveToBackground)
                {
                    Text = loc._(g.pe.쓴쓰(), null, g.pe.쓺쒜())
                });
                // A new command is created on each read. Before its group is added, the item's
                // IsActive is synced from the command's checked state, or set to false when the
                // command is not checkable, so reading Settings changes item state.
                IChartCommand chartCommand = new ShowOpenPriceChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.OpenPriceItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒓(), this.OpenPriceItem.Settings));
                }

                chartCommand = new ShowPreviousDayOpenChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevOpenPriceItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒦(), this.PrevOpenPriceItem.Settings));
                }

                chartCommand = new ShowDayHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.HighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓧(), this.HighItem.Settings));
                }

                chartCommand = new ShowDayLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.LowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓗(), this.LowItem.Settings));
                }

                chartCommand = new ShowDayMiddlePriceChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.MiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒷(), this.MiddleItem.Settings));
                }

                chartCommand = new ShowPreviousDayHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓝(), this.PrevHighItem.Settings));
                }

                chartCommand = new ShowPreviousDayLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒙(), this.PrevLowItem.Settings));
                }

                chartCommand = new ShowPreviousDayMiddlePriceChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevMiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓍(), this.PrevMiddleItem.Settings));
                }

                chartCommand = new ShowWeekOpenChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.WeekOpenItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓞(), this.WeekOpenItem.Settings));
                }

                chartCommand = new ShowWeekHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.WeekHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓐(), this.WeekHighItem.Settings));
                }

                chartCommand = new ShowWeekMiddleChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.WeekMiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓄(), this.WeekMiddleItem.Settings));
                }

                chartCommand = new ShowWeekLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.WeekLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒲(), this.WeekLowItem.Settings));
                }

                chartCommand = new ShowPreviousWeekOpenChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevWeekOpenItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒟(), this.PrevWeekOpenItem.Settings));
                }

                chartCommand = new ShowPreviousWeekHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevWeekHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒫(), this.PrevWeekHighItem.Settings));
                }

                chartCommand = new ShowPreviousWeekMiddleChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevWeekMiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓳(), this.PrevWeekMiddleItem.Settings));
                }

                chartCommand = new ShowPreviousWeekLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevWeekLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒑(), this.PrevWeekLowItem.Settings));
                }

                chartCommand = new ShowMonthOpenChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.MonthOpenItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓌(), this.MonthOpenItem.Settings));
                }

                chartCommand = new ShowMonthHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.MonthHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓑(), this.MonthHighItem.Settings));
                }

                chartCommand = new ShowMonthMiddleChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.MonthMiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒐(), this.MonthMiddleItem.Settings));
                }

                chartCommand = new ShowMonthLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.MonthLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓷(), this.MonthLowItem.Settings));
                }

                chartCommand = new ShowPreviousMonthOpenChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevMonthOpenItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓵(), this.PrevMonthOpenItem.Settings));
                }

                chartCommand = new ShowPreviousMonthHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevMonthHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쒢(), this.PrevMonthHighItem.Settings));
                }

                chartCommand = new ShowPreviousMonthMiddleChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevMonthMiddleItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓡(), this.PrevMonthMiddleItem.Settings));
                }

                chartCommand = new ShowPreviousMonthLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevMonthLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓒(), this.PrevMonthLowItem.Settings));
                }

                chartCommand = new ShowPreviousCloseLineChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevCloseItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓹(), this.PrevCloseItem.Settings));
                }

                // The previous settlement and the two price limits follow the same pattern; no
                // group is built for SettlementPrice.
                chartCommand = new ShowPrevSettlementPriceChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PrevSettlementPriceItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓪(), this.PrevSettlementPriceItem.Settings));
                }

                chartCommand = new ShowPriceLimitHighChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PriceLimitHighItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓘(), this.PriceLimitHighItem.Settings));
                }

                chartCommand = new ShowPriceLimitLowChartCommand(this.chart);
                if (chartCommand.Visible)
                {
                    this.PriceLimitLowItem.IsActive = (chartCommand as ICheckable)?.IsActive ?? false;
                    settings.Add(new SettingItemGroup(g.pe.쒜쓜(), this.PriceLimitLowItem.Settings));
                }

                // A single outer group is returned, and the setter restores anything only when it
                // finds this key.
                return new List<SettingItem>
                {
                    new SettingItemGroup(g.pe.쒜쒻(), settings)
                };
            }

            set
            {
                // Looks up the outer group, then each inner key; a missing key leaves that part
                // unchanged. The casts throw if a stored value has a different type.
                SettingsHolder dictionary = new SettingsHolder(value);
                if (dictionary.TryGetValue(g.pe.쒜쒻(), out SettingItem setting))
                {
                    Dictionary<string, SettingItem> rendererSettings = new SettingsHolder((IList<SettingItem>)setting.Value);
                    if (rendererSettings.TryGetValue(g.pe.쑽(), out setting))
                    {
                        // Visible is restored first, so a hidden renderer still takes on all its
                        // level settings.
                        this.Visible = (bool)setting.Value;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쓴쒡(), out setting))
                    {
                        this.MoveToBackground = (bool)setting.Value;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒓(), out setting))
                    {
                        // Each level group is applied to its item first, and the visibility flag
                        // is then copied from the item's IsActive, so the restored item settings
                        // decide whether the level is drawn.
                        this.OpenPriceItem.Settings = (IList<SettingItem>)setting.Value;
                        this.OpenPriceVisible = this.OpenPriceItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒦(), out setting))
                    {
                        this.PrevOpenPriceItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevOpenPriceVisible = this.PrevOpenPriceItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓧(), out setting))
                    {
                        this.HighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.HighVisible = this.HighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓗(), out setting))
                    {
                        this.LowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.LowVisible = this.LowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒷(), out setting))
                    {
                        this.MiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.MiddlePriceVisible = this.MiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓝(), out setting))
                    {
                        this.PrevHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevHighVisible = this.PrevHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒙(), out setting))
                    {
                        this.PrevLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevLowVisible = this.PrevLowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓍(), out setting))
                    {
                        this.PrevMiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevMiddlePriceVisible = this.PrevMiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓞(), out setting))
                    {
                        this.WeekOpenItem.Settings = (IList<SettingItem>)setting.Value;
                        this.WeekOpenVisible = this.WeekOpenItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓐(), out setting))
                    {
                        this.WeekHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.WeekHighVisible = this.WeekHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓄(), out setting))
                    {
                        this.WeekMiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.WeekMiddleVisible = this.WeekMiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒲(), out setting))
                    {
                        this.WeekLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.WeekLowVisible = this.WeekLowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒟(), out setting))
                    {
                        this.PrevWeekOpenItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevWeekOpenVisible = this.PrevWeekOpenItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒫(), out setting))
                    {
                        this.PrevWeekHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevWeekHighVisible = this.PrevWeekHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓳(), out setting))
                    {
                        this.PrevWeekMiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevWeekMiddleVisible = this.PrevWeekMiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒑(), out setting))
                    {
                        this.PrevWeekLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevWeekLowVisible = this.PrevWeekLowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓌(), out setting))
                    {
                        this.MonthOpenItem.Settings = (IList<SettingItem>)setting.Value;
                        this.MonthOpenVisible = this.MonthOpenItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓑(), out setting))
                    {
                        this.MonthHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.MonthHighVisible = this.MonthHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒐(), out setting))
                    {
                        this.MonthMiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.MonthMiddleVisible = this.MonthMiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓷(), out setting))
                    {
                        this.MonthLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.MonthLowVisible = this.MonthLowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓵(), out setting))
                    {
                        this.PrevMonthOpenItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevMonthOpenVisible = this.PrevMonthOpenItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쒢(), out setting))
                    {
                        this.PrevMonthHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevMonthHighVisible = this.PrevMonthHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓡(), out setting))
                    {
                        this.PrevMonthMiddleItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevMonthMiddleVisible = this.PrevMonthMiddleItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓒(), out setting))
                    {
                        this.PrevMonthLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevMonthLowVisible = this.PrevMonthLowItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓹(), out setting))
                    {
                        this.PrevCloseItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevCloseVisible = this.PrevCloseItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓪(), out setting))
                    {
                        this.PrevSettlementPriceItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PrevSettlementPriceVisible = this.PrevSettlementPriceItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓘(), out setting))
                    {
                        this.PriceLimitHighItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PriceLimitHighVisible = this.PriceLimitHighItem.IsActive;
                    }

                    if (rendererSettings.TryGetValue(g.pe.쒜쓜(), out setting))
                    {
                        this.PriceLimitLowItem.Settings = (IList<SettingItem>)setting.Value;
                        this.PriceLimitLowVisible = this.PriceLimitLowItem.IsActive;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by all instances; it centres text inside the label boxes drawn by DrawBorderFor.
        /// </summary>
        private static StringFormat labelTextFormat = new StringFormat()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center
        };

        /// <summary>
        ///     Cancels the loading of historical data and releases the loaded history.
        /// </summary>
        private void CancelHistoricalDataTask()
        {
            // Cancels the current token, then installs a fresh source for the next load.
            task_cancellation_token_source?.Cancel();
            task_cancellation_token_source = new CancellationTokenSource();

            if (this.history != null)
            {
                // Handlers are detached before the history is disposed, so no recalculation runs
                // on a disposed history. Clearing the field makes the reload test in Draw true
                // again.
                this.history.NewHistoryItem -= HistoricalDataListenerHandler;
                this.history.HistoryItemUpdated -= Cache_HistoryItemUpdated;
                this.history.Dispose();
                this.history = null;
            }
        }

        /// <summary>
        ///     Loads the last day history and calculates the high and low levels for different time periods.
        /// </summary>
        /// <param name="fromTime">The starting time for loading the historical data.</param>
        private void LoadLastDayHistoryHighAndLowLevel(DateTime fromTime)
        {
            // Cancels first so any earlier load and its history are dropped, and so the token
            // taken next is not already cancelled.
            CancelHistoricalDataTask();

            var cancellationToken = task_cancellation_token_source.Token;

            // Runs on the thread pool. If the token is cancelled before the task starts, the
            // delegate never runs.
            loading_task = Task.Run(() =>
            {
                // Daily bars, starting one day before the requested time.
                HistoricalData? history = this.chart.Instrument.GetHistory(Period.DAY1, fromTime.AddDays(-1));

                // If cancellation arrived while GetHistory was working, the result is disposed and
                // never stored.
                if (cancellationToken.IsCancellationRequested)
                {
                    history.Dispose();
                    return;
                }

                // Store, subscribe, then compute. Subscribing before the first calculation means
                // later updates also trigger a recalculation, and the computed fields are written
                // on this pool thread.
                this.history = history;
                this.history.NewHistoryItem += HistoricalDataListenerHandler;
                this.history.HistoryItemUpdated += Cache_HistoryItemUpdated;
                this.CalculateHighAndLow();
            }, cancellationToken);
        }



        /// <summary>
        /// Recalculation of bar values
        /// </summary>
        private void HistoricalDataListenerHandler(object? _, HistoryEventArgs __)
        {
            // A new bar recomputes every period level from the whole history.
            this.CalculateHighAndLow();
        }

        /// <summary>
        /// Recalculation of bar values
        /// </summary>
        private void Cache_HistoryItemUpdated(object? _, HistoryEventArgs __)
        {
            // An updated bar triggers the same full recalculation.
            this.CalculateHighAndLow();
        }

        /// <summary>
        /// Calculates the high and low values for different periods.
        /// </summary>
        private void CalculateHighAndLow()
        {
            // With no history, or no bars in it, the cached values stay as they are.
            if (this.history == null || this.history.Count == 0)
            {
                return;
            }

            // The anchor date is the last bar's left time plus 12 hours. A bar opening at 22:00
            // therefore counts as the next day, while one at 00:00 stays on its own day at 12:00.
            // That time of day carries into weekStart and monthStart.
            DateTime date = this.history[0, SeekOriginHistory.End].TimeLeft.AddHours(12);
            // Monday of that week at the same time: a Thursday 12:00 gives GetDayOfWeek 3, and so
            // Monday 12:00.
            DateTime weekStart = date.AddDays(-this.GetDayOfWeek(date));
            DateTime previousWeekStart = weekStart.AddDays(-7);
            // Day 1 of that month at the same time: on the 15th, this is 14 days back.
            DateTime monthStart = date.AddDays(-date.Day + 1);
            DateTime previousMonthStart = monthStart.AddMonths(-1);
            HistoryItemBar lastBar = this.history[0, SeekOriginHistory.End] as HistoryItemBar;
            // The current-day levels come from the last bar, including its Median for the day
            // Middle.
            this.dayOpen = lastBar.Open;
            this.dayHigh = lastBar.High;
            this.dayMiddle = lastBar.Median;
            this.dayLow = lastBar.Low;
            // The previous-day levels and the previous close need a second bar; with only one bar
            // they keep their earlier values.
            if (this.history.Count > 1)
            {
                HistoryItemBar prevBar = this.history[1, SeekOriginHistory.End] as HistoryItemBar;
                this.prevDayOpen = prevBar.Open;
                this.prevDayHigh = prevBar.High;
                this.prevDayLow = prevBar.Low;
                this.prevDayMiddle = prevBar.Median;
                this.prevClose = prevBar.Close;
            }

            // With the End origin, the index is used as an offset back from the last bar, so
            // TakeLast(indexByTime + 1) keeps the bar at weekStart and every later one; an index
            // of 3 yields four bars. The block runs only when the loaded range reaches back to
            // weekStart and a bar is found.
            int indexByTime = (int)this.history.GetIndexByTime(weekStart.Ticks, SeekOriginHistory.End);
            if (this.history.FromTime <= weekStart && indexByTime > -1)
            {
                List<HistoryItemBar> weekBars = this.history.TakeLast(indexByTime + 1).Select((IHistoryItem e) => e as HistoryItemBar).ToList();
                this.weekOpen = weekBars[0].Open;
                this.weekHigh = weekBars.Max((HistoryItemBar e) => e.High);
                this.weekLow = weekBars.Min((HistoryItemBar e) => e.Low);
                // Midpoint of the week's extremes: a high of 110 and a low of 100 give 105.
                this.weekMiddle = (this.weekHigh + this.weekLow) / 2.0;
            }

            // With the Begin origin, the index counts from the first bar; the previous week is
            // then the slice from its Monday's bar up to the current week's start index.
            indexByTime = (int)this.history.GetIndexByTime(previousWeekStart.Ticks, SeekOriginHistory.Begin);
            if (this.history.FromTime <= previousWeekStart && indexByTime > -1)
            {
                int weekStartIndex = (int)this.history.GetIndexByTime(weekStart.Ticks, SeekOriginHistory.Begin);
                // Takes the bars from the previous Monday up to, but not including, the current
                // Monday. If the two indexes are equal, the list is empty and previousWeekBars[0] throws.
                var previousWeekBars = this.history.Skip(indexByTime).Take(weekStartIndex - indexByTime).Select((IHistoryItem e) => e as HistoryItemBar).ToList();
                this.prevWeekOpen = previousWeekBars[0].Open;
                this.prevWeekHigh = previousWeekBars.Max((HistoryItemBar e) => e.High);
                this.prevWeekLow = previousWeekBars.Min((HistoryItemBar e) => e.Low);
                this.prevWeekMiddle = (this.prevWeekHigh + this.prevWeekLow) / 2.0;
            }

            // The same as the week block, but bounded by monthStart.
            indexByTime = (int)this.history.GetIndexByTime(monthStart.Ticks, SeekOriginHistory.End);
            if (this.history.FromTime <= monthStart && indexByTime > -1)
            {
                List<HistoryItemBar> monthBars = this.history.TakeLast(indexByTime + 1).Select((IHistoryItem e) => e as HistoryItemBar).ToList();
                this.monthOpen = monthBars[0].Open;
                this.monthHigh = monthBars.Max((HistoryItemBar e) => e.High);
                this.monthLow = monthBars.Min((HistoryItemBar e) => e.Low);
                this.monthMiddle = (this.monthHigh + this.monthLow) / 2.0;
            }

            // The same slicing as the previous week, between the previous month's start and the
            // current month's start.
            indexByTime = (int)this.history.GetIndexByTime(previousMonthStart.Ticks, SeekOriginHistory.Begin);
            if (this.history.FromTime <= previousMonthStart && indexByTime > -1)
            {
                int monthStartIndex = (int)this.history.GetIndexByTime(monthStart.Ticks, SeekOriginHistory.Begin);
                var previousMonthBars = this.history.Skip(indexByTime).Take(monthStartIndex - indexByTime).Select((IHistoryItem e) => e as HistoryItemBar).ToList();
                this.prevMonthOpen = previousMonthBars[0].Open;
                this.prevMonthHigh = previousMonthBars.Max((HistoryItemBar e) => e.High);
                this.prevMonthLow = previousMonthBars.Min((HistoryItemBar e) => e.Low);
                this.prevMonthMiddle = (this.prevMonthHigh + this.prevMonthLow) / 2.0;
            }
        }
        /// <summary>
        /// Gets the day of the week based on the inputted date.
        /// </summary>
        /// <returns>The numeric value of the day of the week, starting from 0 for Monday to 6 for Sunday.</returns>
        private int GetDayOfWeek(DateTime date)
        {
            // DayOfWeek counts Sunday as 0. Adding 6 and taking the result modulo 7 makes Monday 0
            // and Sunday 6; for example, Saturday gives (6 + 6) % 7 = 5.
            return ((int)date.DayOfWeek + 6) % 7;
        }
        /// <summary>
        ///     Checks if a point is within the bounds of a price level label and updates the corresponding flag.
        /// </summary>
        /// <param name="priceLevelLabelItem">The price level label item to check.</param>
        /// <param name="x">The x-coordinate of the point to check.</param>
        /// <param name="y">The y-coordinate of the point to check.</param>
        /// <returns>True if the point is within the bounds of the price level label; otherwise, false.</returns>
        private bool CheckPriceLevelLabelBound(PriceLevelLabelItem priceLevelLabelItem, int x, int y)
        {
            // Inclusive test against the label's left and right borders, where the right border
            // excludes the 6 px padding, and against its top and bottom. Inside a label, the day
            // and previous-day High set the high flag, Low and PrevLow set the low flag, PrevClose
            // and both settlement types return false, and every other type returns true with no
            // flag set.
            if (x >= priceLevelLabelItem.LeftBorder && x <= priceLevelLabelItem.RightBorder && y >= priceLevelLabelItem.GetYTop() && y <= priceLevelLabelItem.GetYBottom())
            {
                switch (priceLevelLabelItem.Type)
                {
                    case HighLowType.High:
                        this.isHighLabelHovered = true;
                        break;
                    case HighLowType.Low:
                        this.isLowLabelHovered = true;
                        break;
                    case HighLowType.PrevHigh:
                        this.isHighLabelHovered = true;
                        break;
                    case HighLowType.PrevLow:
                        this.isLowLabelHovered = true;
                        break;
                    case HighLowType.PrevClose:
                    case HighLowType.SettlementPrice:
                    case HighLowType.PrevSettlementPrice:
                        return false;
                }

                return true;
            }
            return false;
        }
    }
}
