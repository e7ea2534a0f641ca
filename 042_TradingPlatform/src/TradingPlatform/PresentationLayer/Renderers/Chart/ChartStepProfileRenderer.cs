/*
 * Draws a series of volume profiles across the main price series, one profile per time step of a
 * chosen period and coefficient (for example, every 2 hours). Reload cuts the loaded bar history
 * into step intervals with an IntervalGenerator. It computes the last generated interval directly,
 * then builds every earlier step on a background task by merging the volume analysis data of
 * one-minute history bars. Finally it starts a pending segment for the step after those. The
 * HistoryExpanded handler commits that pending segment once the newest bar closes past its end,
 * and then starts the next one. Draw reads the shared segments list, places a histogram inside
 * each step's screen span, and stretches intersection lines from earlier profiles until later bars
 * cross their price. The settings setter can change the step inputs, and each changed input
 * triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// This class uses for drawing step profile of the selected symbol.
    /// </summary>
    public sealed partial class ChartStepProfileRenderer
        : VolumeAnalysisBaseRenderer
    {
        #region Constants

        public const string RENDERER_NAME = "Step profile";

        #endregion

        #region Fields

        /// <summary>
        /// Draws each segment's histogram; one instance is shared by every segment in Draw.
        /// </summary>
        private readonly VolumeProfileHistogramRenderer profileRenderer;

        /// <summary>
        /// When null, CurrentSessionContainer falls back to the chart model's own sessions.
        /// </summary>
        private CustomSessionsContainer _customSessionTemplate;

        /// <summary>
        /// Histogram width as a percentage of a segment's screen span; 40 by default, limited to
        /// 0..100 by the settings item.
        /// </summary>
        private int _maxWidthPercent;

        /// <summary>
        /// Makes sure Reload subscribes to HistoryExpanded on the main cash item only once.
        /// </summary>
        private bool subscribedToHistoryExtended;

        /// <summary>
        /// Created anew by each Reload and then shared with CalculateNextSegment, which calls
        /// MoveNext on it for every pending segment.
        /// </summary>
        private IntervalGenerator intervalGenerator;

        private StepProfilePeriod _stepValue = StepProfilePeriod.Hour;

        private int _stepCoefficient = 1;

        /// <summary>
        /// Replaced by each Reload and set to null by CancelLoading. The background work of one
        /// Reload checks only the token it captured at start, so replacing this field later does
        /// not change that check.
        /// </summary>
        private CancellationTokenSource _loadingCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Committed segments in time order, oldest first. Reload fills this list and the
        /// HistoryExpanded handler appends to it; Draw, IsLoading and CancelLoading read it.
        /// </summary>
        private List<ProfileData> segments = new List<ProfileData>();

        #endregion

        #region Properties

        public VolumeProfileHistogramSettings HistogramSettings { get; }

        public override bool StoreSettingsManually => true;

        /// <summary>
        /// Adds the command's index on a second line, so several step profiles on one chart get
        /// different names in the settings.
        /// </summary>
        public string LocalizedRendererName => loc._(RENDERER_NAME)
            + Environment.NewLine + this.ChartCommand.Index;

        #region Commands

        public SetStepProfileVisibilityChartCommand ChartCommand { get; }

        public CustomSessionsContainer CustomSessionTemplate
        {
            get => _customSessionTemplate;
            set
            {
                if (_customSessionTemplate == value)
                    return;

                _customSessionTemplate = value;

                Reload(false);
            }
        }

        /// <summary>
        /// A custom session template, when set, wins over the chart's sessions for both the
        /// interval generator and the volume calculations.
        /// </summary>
        public ISessionsContainer CurrentSessionContainer => CustomSessionTemplate ?? (ISessionsContainer)chart?.Model?.SessionsContainer;

        public StepProfilePeriod StepValue
        {
            get => _stepValue;
            set
            {
                if (StepValue == value)
                    return;

                _stepValue = value;

                Reload(false);
            }
        }

        /// <summary>
        /// Forwards to the shared histogram settings, so the field shown by every segment changes
        /// together and no reload takes place.
        /// </summary>
        public VolumeAnalysisField DataType
        {
            get => HistogramSettings.Field;
            set => HistogramSettings.Field = value;
        }

        public int StepCoefficient
        {
            get => _stepCoefficient;
            set
            {
                if (_stepCoefficient == value)
                    return;

                _stepCoefficient = value;

                Reload(false);
            }
        }
        /// <summary>
        /// True while any committed segment has no task yet, or has a task whose progress is not
        /// Completed. Segments filled from preloaded history carry a ProfileCalculationTask with a
        /// null Progress, so they count as finished as soon as the task is assigned. An empty or
        /// null list reports false.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                if (segments == null || segments.Count == 0)
                    return false;

                return segments.Any(z => z.VolumeInfoTask == null
                    || (z.VolumeInfoTask != null
                        && z.VolumeInfoTask.Progress != null
                        && (z.VolumeInfoTask.Progress.State != VolumeAnalysisCalculationState.Completed)));
            }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The renderer starts hidden, so Reload returns before loading anything until visibility
        /// is turned on. POC and value-area rays are switched off for every step histogram.
        /// </summary>
        public ChartStepProfileRenderer(Chart chart, SetStepProfileVisibilityChartCommand chartCommand) : base(chart)
        {
            this.ChartCommand = chartCommand;
            this.profileRenderer = new VolumeProfileHistogramRenderer();
            this.HistogramSettings = new VolumeProfileHistogramSettings();
            this.Visible = false;
            this._maxWidthPercent = 40;
            this.HistogramSettings.TotalFont = new Font(FONT, 10, FontStyle.Regular);

            this.HistogramSettings.ShowPOCRay = false;
            this.HistogramSettings.ShowVARays = false;
        }
        #endregion

        #region Methods

        #region Misc. methods


        #region Reload methods

        /// <summary>
        /// Throws nothing: any exception is logged and loading stops where it failed. forceReload
        /// is passed on to every volume calculation this method starts, but not to the pending
        /// segment, which always uses false.
        /// </summary>
        public void Reload(bool forceReload)
        {
            try
            {
                // Exits before subscribing or cancelling when the renderer set forbids step
                // profiles, so segments loaded earlier stay in place.
                if (this.chart != null
                    && this.chart.VolumeAnalysisRenderersSet != null
                    && !this.chart.VolumeAnalysisRenderersSet.AllowStepProfile)
                    return;

                if (!this.subscribedToHistoryExtended && this.chart.MainCashItemSeries != null)
                {
                    this.chart.MainCashItemSeries.CashItem.HistoryExpanded += this.CashItem_HistoryExpanded;
                    this.subscribedToHistoryExtended = true;
                }

                // Stops the previous load and clears segments and lastSegment before the
                // visibility and data checks, so a hidden renderer or an empty history ends up
                // with nothing to draw.
                this.CancelLoading();

                if (!Visible || chart.Model.Symbol == null || this.chart.MainCashItemSeries == null
                    || this.chart.MainCashItemSeries.CashItem == null || this.chart.MainCashItemSeries.CashItem.historicalData == null
                    || this.chart.MainCashItemSeries.CashItem.historicalData.Count == 0)
                    return;

                var segments = new List<ProfileData>();

                // Open time of the oldest loaded bar, index 0 counted from Begin; interval
                // generation starts here.
                var firstOpenTime = this.chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.Begin].TimeLeft;
                this.intervalGenerator = new IntervalGenerator(firstOpenTime, new Period(this.GetPeriodType(), StepCoefficient),
                    this.CurrentSessionContainer, this.chart.Model.CurrentTimeZone);

                // Generates intervals up to the close time of the bar at index 1 counted from End,
                // read as UTC ticks.
                this.intervalGenerator.MoveUntil(
                    new DateTime(this.chart.MainCashItemSeries.CashItem.historicalData[1, SeekOriginHistory.End].TicksRight,
                    DateTimeKind.Utc));

                foreach (var interval in this.intervalGenerator.Intervals)
                {
                    // Drops intervals that begin before the first bar. For example, if the
                    // generator yields 09:00–10:00 while the first bar opens at 09:30, that
                    // interval is skipped, so no step shows only part of its period.
                    if (interval.From < firstOpenTime)
                        continue;

                    segments.Add(new ProfileData() { Interval = interval });
                }

                // Published before loading starts, so Draw and IsLoading see the segments at once;
                // each segment stays empty (null task) until the background task fills it.
                this.segments = segments;

                // A fresh source for each reload. The token is captured locally so that this
                // load's task checks its own cancellation, not that of a later reload.
                var loadingCancellationTokenSource = new CancellationTokenSource();
                var token = loadingCancellationTokenSource.Token;
                this._loadingCancellationTokenSource = loadingCancellationTokenSource;

                // Passing the token to StartNew also keeps the work from starting if CancelLoading
                // has already run.
                Task.Factory.StartNew(() =>
                {
                    if (segments.Count > 0)
                    {
                        // The last generated interval gets a full profile calculation of its own
                        // and is not built from one-minute bars.
                        var seg = segments.Last();

                        seg.VolumeInfoTask = Core.Instance.VolumeAnalysis.CalculateProfile(this.CreateCalculationRequest(
                            seg.Interval.From, seg.Interval.To, forceReload));
                        // After the wait returns, cancellation is checked; a cancelled load aborts
                        // and disposes this progress and skips the preload of older segments.
                        seg.VolumeInfoTask.Progress.Wait(token);

                        if (token.IsCancellationRequested)
                        {
                            seg.VolumeInfoTask.Progress.AbortLoading();
                            seg.VolumeInfoTask.Progress.Dispose();
                            return;
                        }
                    }


                    // All segments before the last one are built from a single one-minute history
                    // load and its per-bar volume analysis, instead of one calculation per
                    // segment.
                    if (segments.Count > 1)
                    {
                        var period = Period.MIN1;
                        var symbol = this.chart.Model.Symbol;
                        // The range runs from the first segment's start to the last segment's
                        // start, so it covers every segment except the one already calculated
                        // above.
                        var history = symbol.GetHistory(new HistoryRequestParameters
                        {
                            Symbol = this.chart.Model.Symbol,
                            CancellationToken = token,
                            FromTime = segments.First().Interval.From,
                            ToTime = segments.Last().Interval.From,
                            Aggregation = new HistoryAggregationTime(period, this.chart.Model.Symbol.HistoryType),
                            SessionsContainer = this.CurrentSessionContainer
                        });

                        var preloadProgress = Core.Instance.VolumeAnalysis.CalculateProfile(history, VolumeAnalysisCalculationParameters(forceReload));
                        preloadProgress.Wait(token);

                        if (token.IsCancellationRequested)
                        {
                            preloadProgress.AbortLoading();
                            preloadProgress.Dispose();
                            return;
                        }

                        // Worked example with hourly steps 10–11, 11–12 and 12–13: the history
                        // spans 10:00 to 12:00. The walk starts at index 1 (11–12), skips bars
                        // opening at or after 12:00, and merges the bars opening from 11:00 up to
                        // but not including 12:00. It then moves on to 10–11 with the same history
                        // index.
                        if (history.Count > 0)
                        {
                            var historyItemIndex = 0;

                            // Goes from the newest segment to the oldest because history indexed
                            // from End returns the newest bar first. One index can then advance
                            // forward through both lists without going back.
                            for (var i = segments.Count - 2; i >= 0; i--)
                            {
                                var segment = segments[i];
                                var profileData = new VolumeAnalysisData();

                                // Skips bars that open at or after this segment's end, because
                                // they belong to a later step.
                                while (historyItemIndex < history.Count && history[historyItemIndex, SeekOriginHistory.End].TimeLeft >= segment.Interval.To)
                                    historyItemIndex++;

                                // Merges every bar that opens inside [From, To) into a fresh
                                // VolumeAnalysisData; bars without volume data add nothing.
                                while (historyItemIndex < history.Count && history[historyItemIndex, SeekOriginHistory.End].TimeLeft >= segment.Interval.From)
                                {
                                    var historyItem = history[historyItemIndex, SeekOriginHistory.End];
                                    if (historyItem.VolumeAnalysisData != null)
                                        profileData.Combine(historyItem.VolumeAnalysisData);

                                    historyItemIndex++;
                                }

                                // Wraps the merged data in a finished task with no Progress, so
                                // Draw can show it at once and IsLoading treats it as complete.
                                segment.VolumeInfoTask = new ProfileCalculationTask { Result = profileData };
                            }
                        }

                        // The preload progress and the minute history are released once merging
                        // ends, because each segment now holds its own combined data.
                        preloadProgress.AbortLoading();
                        preloadProgress.Dispose();
                        history.Dispose();
                    }
                }, token);

                // The pending segment (the step after the generated ones) is started at once on
                // the calling thread, while the background task is still running.
                if (this.segments.Count > 0)
                    this.CalculateNextSegment();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Can be called more than once: the token source is nulled after disposal, and until the
        /// next Reload creates a new one, CalculateNextSegment uses an already-cancelled token.
        /// Exceptions thrown while aborting tasks are logged and not thrown again.
        /// </summary>
        public void CancelLoading()
        {
            if (this._loadingCancellationTokenSource != null)
            {
                // Cancels first, so the background waits in Reload return and take their abort
                // path.
                this._loadingCancellationTokenSource.Cancel();
                this._loadingCancellationTokenSource.Dispose();
                this._loadingCancellationTokenSource = null;
            }

            try
            {
                // Aborts any segment still calculating before the list is cleared.
                for (var i = 0; i < this.segments.Count; i++)
                {
                    if (this.segments[i].VolumeInfoTask != null)
                    {
                        if (this.segments[i].VolumeInfoTask.Progress != null)
                        {
                            this.segments[i].VolumeInfoTask.Progress.AbortLoading();
                            this.segments[i].VolumeInfoTask.Dispose();
                        }
                        this.segments[i].VolumeInfoTask.Dispose();
                    }
                }
                this.segments.Clear();

                // The pending segment is not in segments and is released separately.
                if (this.lastSegment != null && this.lastSegment.VolumeInfoTask != null)
                {
                    if (this.lastSegment.VolumeInfoTask.Progress != null)
                    {
                        this.lastSegment.VolumeInfoTask.Progress.AbortLoading();
                        this.lastSegment.VolumeInfoTask.Dispose();
                    }
                    this.lastSegment.VolumeInfoTask.Dispose();
                }

                this.lastSegment = null;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Runs whenever the main cash item's history grows. It commits at most one pending segment
        /// per event and starts the next pending one after it.
        /// </summary>
        private void CashItem_HistoryExpanded(CashItem cashItem, int startIndex, int count)
        {
            // No committed segments means Reload never finished building them; the pending segment
            // is not advanced until it has.
            if (this.segments.Count == 0)
                return;

            if (this.chart.MainCashItemSeries?.CashItem == null)
                return;

            if (this.chart.VolumeAnalysisRenderersSet != null
                && !this.chart.VolumeAnalysisRenderersSet.AllowStepProfile)
                return;

            if (!this.Visible)
                return;

            try
            {
                var seg = this.lastSegment;

                // The pending step is committed only once the newest bar's close time reaches the
                // end of the pending segment; until then that segment is still forming.
                if (seg == null || this.chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.End].TicksRight < seg.Interval.To.Ticks)
                    return;

                if (this.lastSegment != null)
                {
                    this.segments.Add(this.lastSegment);
                    this.CalculateNextSegment();
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <summary>
        /// The pending segment: the step after the committed ones. Its interval is still being
        /// filled by live bars, and it is not part of segments until the HistoryExpanded handler
        /// commits it.
        /// </summary>
        private ProfileData lastSegment;
        /// <summary>
        /// Takes the next interval from the shared generator and starts its profile calculation on
        /// a pool thread. forceReload is always false here.
        /// </summary>
        private void CalculateNextSegment()
        {
            Interval<DateTime> interval;
            interval = this.intervalGenerator.MoveNext();

            var segment = new ProfileData
            {
                Interval = interval,
            };
            this.lastSegment = segment;
            // With no live token source (after CancelLoading), the token is already cancelled, so
            // the new task aborts and disposes itself right after creating its calculation.
            var token = this._loadingCancellationTokenSource?.Token ?? new CancellationToken(true);

            Task.Factory.StartNew(() =>
            {
                // The task is assigned to this pending segment from a pool thread. Until the assignment
                // happens, Draw skips this segment because its VolumeInfoTask is null.
                var task = segment.VolumeInfoTask =
                Core.Instance.VolumeAnalysis.CalculateProfile(this.CreateCalculationRequest(segment.Interval.From,
                    segment.Interval.To, false));
                if (token.IsCancellationRequested)
                {
                    task.Progress?.AbortLoading();
                    task.Dispose();
                }
                return task;
            });
        }

        #region Class ProfileData

        /// <summary>
        /// Pairs one step interval with its volume calculation. The task is null until it is
        /// assigned, and Draw and IsLoading rely on that.
        /// </summary>
        class ProfileData
        {
            #region Fields

            private TradingPlatform.BusinessLayer.Utils.Interval<DateTime> _interval;
            private IVolumeAnalysisCalculationTask _volumeInfoTask;

            #endregion

            #region Properties

            public Interval<DateTime> Interval
            {
                get => this._interval;
                set => this._interval = value;
            }
            public IVolumeAnalysisCalculationTask VolumeInfoTask
            {
                get => this._volumeInfoTask;
                set => this._volumeInfoTask = value;
            }

            #endregion
        }

        #endregion

        #region Class ProfileCalculationTask

        /// <summary>
        /// A finished task that only carries merged data. Progress stays null and Dispose does
        /// nothing, so CancelLoading and IsLoading treat it as done.
        /// </summary>
        class ProfileCalculationTask : IVolumeAnalysisCalculationTask
        {
            #region Fields

            private VolumeAnalysisData _result;
            private IVolumeAnalysisCalculationProgress _progress;

            #endregion

            #region Properties

            public VolumeAnalysisData Result
            {
                get => this._result;
                set => this._result = value;
            }

            public IVolumeAnalysisCalculationProgress Progress
            {
                get => _progress;
                set => _progress = value;
            }

            #endregion

            #region Methods

            public void Dispose()
            {
            }

            #endregion
        }

        #endregion

        #endregion
        #endregion
        #region Draw

        /// <summary>
        /// Draws committed segments only, oldest to newest, clipped to the window; the pending
        /// lastSegment is not drawn. Lines collected from earlier segments can be extended by later
        /// bars, and all of them are drawn after the loop. The clip is reset in finally on every
        /// path.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!Visible || this.chart.MainCashItemSeries == null)
                return;

            try
            {
                var rect = window.ClientRectangle;
                gr.SetClip(rect);

                var data = this.chart.MainCashItemSeries.ChartScreenData;

                if (data == null || data.Count == 0)
                    return;

                var lines = new List<ProfileIntersectionInfo>();
                var rectRight = -1;

                foreach (var segment in this.segments)
                {
                    try
                    {
                        // Segments still loading, or cancelled before a result exists, are skipped
                        // without leaving a gap in the lines list.
                        if (segment.VolumeInfoTask?.Result == null)
                            continue;

                        var time = segment.Interval.From.Ticks;
                        // Screen data times are ticks; a segment starting after the last visible
                        // bar is off-screen to the right.
                        if (time > data[data.Count - 1].Time)
                            continue;


                        var shouldDrawEvenOutOfView = false;
                        // A segment that ends before the first visible bar is still processed when
                        // lines are drawn until an intersection, so its lines can reach into the
                        // visible area.
                        if (segment.Interval.To.Ticks < data[0].Time)
                        {
                            if (this.HistogramSettings.DrawMaxValueUntilIntersection || this.HistogramSettings.DrawVAUntilIntersection)
                            {
                                shouldDrawEvenOutOfView = true;
                            }
                            else
                                continue;
                        }

                        var converterSettings = new PointConverterSettings(true);

                        var screenPosition = (int)window.PointsConverter
                            .GetScreenX(segment.Interval.From.Ticks, converterSettings);
                        var endTicks = segment.Interval.To.Ticks;
                        // Stays at long.MaxValue when there is no history, so the segment's own
                        // end is used.
                        var barsHistoryLastTicks = long.MaxValue;

                        if (this.chart.MainCashItemSeries.CashItem != null
                            && this.chart.MainCashItemSeries.CashItem.historicalData != null
                            && this.chart.MainCashItemSeries.CashItem.historicalData.Count > 0)
                        {
                            barsHistoryLastTicks = this.chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.End].TicksLeft;
                        }

                        var lastRectPosition = 0;

                        // A step whose end lies beyond the newest bar ends at that bar's X plus
                        // one bar width, not at a future time. For example, with the newest bar at
                        // X=500 and BarsWidth 6, the right edge is 506.
                        if (endTicks > barsHistoryLastTicks)
                        {
                            var endScreenPosition = (int)window.PointsConverter.GetScreenX(barsHistoryLastTicks, converterSettings);
                            lastRectPosition = endScreenPosition + this.chart.BarsWidth;
                        }
                        else
                        {
                            lastRectPosition = (int)window.PointsConverter.GetScreenX(endTicks, converterSettings);
                        }

                        // A right edge left of the window means the whole segment is off-screen;
                        // only intersection drawing keeps it.
                        if (lastRectPosition < 0)
                        {
                            if (this.HistogramSettings.DrawMaxValueUntilIntersection || this.HistogramSettings.DrawVAUntilIntersection)
                            {
                                shouldDrawEvenOutOfView = true;
                            }
                            else
                                continue;
                        }

                        if (screenPosition > rect.Right)
                            continue;

                        ChartSeriesDataConverter converter = null;

                        // Price-to-Y conversion follows the main series scale: log or relative
                        // converters for those modes, null for any other data type.
                        if (this.chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Log)
                        {
                            converter = this.chart.mainPriceRenderer.cashSettings.logDataConverter;
                        }
                        else if (this.chart.mainPriceRenderer.cashSettings.DataType == ChartCashItemSeriesDataType.Relative)
                        {
                            converter = this.chart.mainPriceRenderer.cashSettings.relativeDataConverter;
                        }

                        // Integer arithmetic: a span from X=100 to X=300 at 40% gives (200*40)/100
                        // = 80 px. With Position 0 the histogram sits against the right edge at
                        // X=220; otherwise it starts at X=100.
                        var rectWidth = (lastRectPosition - screenPosition) * _maxWidthPercent / 100;
                        var rectangle = new RectangleF
                        {
                            X = this.HistogramSettings.Position == 0 ? lastRectPosition - rectWidth : screenPosition,
                            Y = 0,
                            Width = rectWidth,
                            Height = window.ClientRectangle.Bottom
                        };

                        if (this.HistogramSettings.DrawMaxValueUntilIntersection || this.HistogramSettings.DrawVAUntilIntersection)
                        {
                            if (segment.VolumeInfoTask.Result != null && segment.VolumeInfoTask.Result.PriceLevels.Count > 0)
                            {
                                var minPrice = segment.VolumeInfoTask.Result.PriceLevels.Keys.Min();
                                var maxPrice = segment.VolumeInfoTask.Result.PriceLevels.Keys.Max();

                                var historyData = this.chart.MainCashItemSeries.CashItem.historicalData;

                                // Remembers the right edge of the last segment handled here; after
                                // the loop, lines still open are extended to it.
                                rectRight = lastRectPosition;
                                // The filter is lazy and runs again on every enumeration inside
                                // the bar loop. That is where lines in an off-screen segment's
                                // price range get marked OutOfView and dropped.
                                var intersectionLines = lines
                                    .SelectMany(z => z.Lines)
                                    .Where(z =>
                                    {
                                        var intersect = z.Price >= minPrice && z.Price <= maxPrice;
                                        if (intersect && lastRectPosition < 0)
                                        {
                                            z.State = POCIntersectionState.OutOfView;
                                            return false;
                                        }
                                        return intersect;
                                    });


                                // The bar index range covered by this segment. The end index is
                                // clamped to the last history index, so the forming step does not
                                // read past the loaded bars.
                                var intersectionStartIndex = (int)window.PointsConverter
                                    .GetBarIndex(segment.Interval.From.Ticks);
                                var intersectionEndIndex = (int)window.PointsConverter
                                    .GetBarIndex(segment.Interval.To.Ticks);

                                if (intersectionEndIndex >= historyData.Count)
                                    intersectionEndIndex = historyData.Count - 1;

                                if (intersectionStartIndex >= 0 && intersectionEndIndex > intersectionStartIndex)
                                {
                                    var isDone = false;
                                    for (var i = intersectionStartIndex; i < intersectionEndIndex; i++)
                                    {
                                        var item = historyData[i, SeekOriginHistory.Begin];
                                        var low = item[PriceType.Low];
                                        var high = item[PriceType.High];

                                        // Only lines still Started take part; a line closed by an
                                        // earlier bar or segment keeps its width.
                                        foreach (var line in intersectionLines)
                                        {
                                            if (line.State != POCIntersectionState.Started)
                                                continue;

                                            // A bar whose low–high range contains the line's price
                                            // ends the line at that bar's left X: adding (barX −
                                            // Right) to the width moves Right to barX.
                                            if (line.Price >= low && line.Price <= high)
                                            {
                                                line.Rectangle.Width += (int)window.PointsConverter
                                                    .GetScreenX(item.TicksLeft, converterSettings) - line.Rectangle.Right;

                                                line.State = POCIntersectionState.Closed;
                                            }
                                            else if (i + 1 >= intersectionEndIndex && line.State != POCIntersectionState.Closed)
                                            {
                                                line.State = POCIntersectionState.Closed;
                                                line.Rectangle.Width += screenPosition - line.Rectangle.Right;
                                            }
                                            else
                                            {
                                                isDone = true;
                                            }
                                        }

                                        // isDone is set only in the third branch and is never
                                        // reset. The bar loop stops after the current bar unless
                                        // that branch has run at least once for this segment.
                                        if (!isDone)
                                            break;
                                    }
                                }
                            }
                        }
                        // One collector per drawn segment, added before drawing, so intersection
                        // lines from this segment can be checked by the segments drawn after it.
                        var profileLine = new ProfileIntersectionInfo();
                        lines.Add(profileLine);

                        this.profileRenderer.DrawVolumeProfileHistogram(
                           new VolumeProfileHistogramParameters[] {
                                new VolumeProfileHistogramParameters
                                {
                                    VolumeAnalysisData = segment.VolumeInfoTask.Result,
                                    Settings = this.HistogramSettings,
                                }
                            }, chart.Model.Symbol, gr, window,
                            converter, rectangle, this.chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep,
                            this.chart.Model.CurrentSymbolTickSize, null, 1d, profileLine, shouldDrawEvenOutOfView,
                            this.chart.FormattedValueProvider, double.MaxValue, double.MinValue);
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                }

                // Lines are drawn after all histograms so they appear on top of every profile.
                if (lines.Count > 0)
                {
                    foreach (var line in lines.SelectMany(z => z.Lines))
                    {
                        switch (line.State)
                        {
                            case POCIntersectionState.Started:
                                // A line that no bar crossed runs to the right edge of the last
                                // segment that took part in intersection handling.
                                line.Rectangle.Width += rectRight - line.Rectangle.Right;
                                break;
                            case POCIntersectionState.OutOfView:
                                // Off-screen lines are skipped and not drawn.
                                continue;
                        }

                        DrawIntersection(line, rect, gr);

                        // Each drawn line is disposed right away; the collectors are rebuilt on
                        // every Draw.
                        line.Dispose();
                    }

                    lines.Clear();
                }
                return;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
                return;
            }
            finally
            {
                gr.ResetClip();
            }
        }
        #endregion


        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            this.HistogramSettings?.OnThemeChanged();
        }

        internal override void ApplyVisibility(bool isVisible)
        {
            // Visibility takes effect by running a clone of the command through the chart's
            // command processor; the renderer's Visible flag is not set here.
            this.ChartCommand.Visibility = isVisible;
            chart.CommandProcessor.ExecuteCommand(ChartCommand.Clone() as IChartCommand);
        }
       

        /// <summary>
        /// Loading is cancelled first, so background tasks stop and segment calculations are
        /// released before base disposal.
        /// </summary>
        public override void Dispose()
        {
            this.CancelLoading();
            base.Dispose();
        }

        /// <summary>
        /// Trims the line rectangle to the window on both sides before drawing. For example, a line
        /// with X=-20 and width 100 in a window whose left edge is 0 becomes X=0, width 80. A
        /// rectangle narrower than 1 px is skipped, one 1 px tall is drawn as a line, and any other
        /// is filled.
        /// </summary>
        private static void DrawIntersection(IntersectionInfo info, Rectangle rect, Graphics gr)
        {
            var left = (int)(rect.Left - info.Rectangle.Left);
            if (left > 0)
            {
                info.Rectangle.X += left;
                info.Rectangle.Width -= left;
            }

            var right = (int)(info.Rectangle.Right - rect.Right);
            if (right > 0)
            {
                info.Rectangle.Width -= right;
            }

            if (info.Rectangle.Width < 1)
                return;

            if (info.Rectangle.Height == 1)
            {
                gr.DrawLine(info.Pen, info.Rectangle.X, info.Rectangle.Y, info.Rectangle.Right, info.Rectangle.Y);
                return;
            }

            gr.FillRectangle(info.Brush, info.Rectangle);
        }

        /// <summary>
        /// Period choices for the step selector; each item's value is the StepProfilePeriod as an
        /// int, which the settings setter casts back.
        /// </summary>
        private static List<SelectItem> GetSessionContainersList()
        {
            return new List<SelectItem>
            {
                new SelectItem(loc._(StepProfilePeriod.Minute.GetDescription()), (int)StepProfilePeriod.Minute),
                new SelectItem(loc._(StepProfilePeriod.Hour.GetDescription()), (int)StepProfilePeriod.Hour),
                new SelectItem(loc._(StepProfilePeriod.Day.GetDescription()), (int)StepProfilePeriod.Day),
                new SelectItem(loc._(StepProfilePeriod.Week.GetDescription()), (int)StepProfilePeriod.Week),
                new SelectItem(loc._(StepProfilePeriod.Month.GetDescription()), (int)StepProfilePeriod.Month)
            };
        }
        /// <summary>
        /// Maps the step period to the generator's base period; Minute and any value not listed map
        /// to BasePeriod.Minute.
        /// </summary>
        private BasePeriod GetPeriodType()
        {
            switch (this.StepValue)
            {
                case StepProfilePeriod.Hour:
                    return BasePeriod.Hour;
                case StepProfilePeriod.Day:
                    return BasePeriod.Day;
                case StepProfilePeriod.Week:
                    return BasePeriod.Week;
                case StepProfilePeriod.Month:
                    return BasePeriod.Month;
                default:
                    return BasePeriod.Minute;
            }
        }
        /// <summary>
        /// Request for one segment, with the symbol and a From/To range. The volume settings match
        /// VolumeAnalysisCalculationParameters, so directly calculated and preloaded segments use
        /// the same filters, step and delta type.
        /// </summary>
        private VolumeAnalysisCalculationRequest CreateCalculationRequest(DateTime from, DateTime to, bool forceReload)
        {
            return new VolumeAnalysisCalculationRequest
            {
                Symbol = this.chart.Model.Symbol,
                FilteredVolume = chart.VolumeAnalysisRenderersSet.GeneralSettings.FilteredValue,
                CustomStep = chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep,
                DeltaCalculationType = VolumeAnalysisUtils.ConvertToDeltaCalculationType(chart.VolumeAnalysisRenderersSet.GeneralSettings.DeltaCalculationType, chart.Model.Symbol),
                CustomTickSize = chart.Model.CustomTickSize,
                ForceReload = forceReload,
                SessionsContainer = CurrentSessionContainer,

                From = from,
                To = to,
                CalculatePriceLevels = true,
                ForceUsingTickData = chart.VolumeAnalysisRenderersSet.GeneralSettings.ForceUsingTicksData,
            };
        }
        /// <summary>
        /// Same volume settings as CreateCalculationRequest but with no symbol or range, because it
        /// is applied to a history that is already loaded.
        /// </summary>
        private VolumeAnalysisCalculationParameters VolumeAnalysisCalculationParameters(bool forceReload)
        {
            return new VolumeAnalysisCalculationParameters
            {
                FilteredVolume = chart.VolumeAnalysisRenderersSet.GeneralSettings.FilteredValue,
                CustomStep = chart.VolumeAnalysisRenderersSet.GeneralSettings.CustomStep,
                DeltaCalculationType = VolumeAnalysisUtils.ConvertToDeltaCalculationType(chart.VolumeAnalysisRenderersSet.GeneralSettings.DeltaCalculationType, chart.Model.Symbol),
                CustomTickSize = chart.Model.CustomTickSize,
                ForceReload = forceReload,
                SessionsContainer = CurrentSessionContainer,

                CalculatePriceLevels = true,
                ForceUsingTickData = chart.VolumeAnalysisRenderersSet.GeneralSettings.ForceUsingTicksData,
            };
        }
        #endregion

        #region Settings

        /// <summary>
        /// The getter builds a new list from the base settings each time. The setter applies values
        /// back, and each changed step input calls Reload, so one apply can reload several times.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;


                var groupSeparator = new SettingItemSeparatorGroup(string.Empty, 10);

                var nameSetting = settings.GetItemByName(ID) as SettingItemBooleanSwitcher;
                if (nameSetting != null)
                    nameSetting.Text = NAME + this.LocalizedRendererName;

                var selectors = GetSessionContainersList();


                settings.Add(new SettingItemSelectorLocalized(StepProfilePeriodSetting, new SelectItem(string.Empty, (int)this.StepValue), selectors)
                {
                    Text = loc._(SortOrderAndGroup),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.Recalculate,
                    SeparatorGroup = groupSeparator,
                });

                // A coefficient below 1 is blocked by the item's minimum, which matters because
                // the coefficient multiplies the step period.
                settings.Add(new SettingItemInteger(this.StepCoefficientId, this.StepCoefficient)
                {
                    Text = loc._(VolumeAnalysisHistogramCoefficient.ToString()),
                    Minimum = 1,
                    Increment = 1,
                    ValueChangingBehavior = SettingItemValueChangingBehavior.Recalculate,
                    SeparatorGroup = groupSeparator,
                });

                // Not marked Recalculate: the new width applies on the next Draw, with no reload.
                settings.Add(new SettingItemInteger(this.MaxWitdhPercentId, this._maxWidthPercent, 100)
                {
                    Text = loc._(GraphicVolumeAnalysisMaxWidthPercent.ToString()),
                    Maximum = 100,
                    Minimum = 0,
                    Increment = 1,
                    SeparatorGroup = groupSeparator,
                });
                // The manual entry has a null value, so it matches a null
                // CustomSessionTemplate?.Id and is also the fallback when the saved template id is
                // not found.
                var selectItemManual = new SelectItem("&Manual", null);
                var selectorCustomSession = new List<SelectItem>()
                {
                    selectItemManual
                };
                selectorCustomSession.AddRange(Core.Instance.CustomSessions.Select(a => new SelectItem(a.Name, a.Id)));
                var customSessionsId = CustomSessionTemplate?.Id;
                var selectCustomSession = selectorCustomSession.FirstOrDefault(a => a.Value == customSessionsId) ?? selectorCustomSession.First();

                settings.Add(new SettingItemSelectorLocalized("Session template", selectCustomSession, selectorCustomSession)
                {
                    Text = loc._("Session"),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.Recalculate,
                    SeparatorGroup = groupSeparator,
                });

                var historSettings = HistogramSettings.GetLocalizedSettings(this.SymbolVolumeType);

                // The two until-intersection options of the shared histogram settings are hidden
                // in this renderer's settings.
                var drawVAUntilIntersectionSetting = historSettings.GetItemByName(this.DrawVAUntilIntersectionId);
                if (drawVAUntilIntersectionSetting != null)
                    drawVAUntilIntersectionSetting.VisibilityMode = VisibilityMode.Hidden;

                var drawMaxValueUntilIntersectionSetting = historSettings.GetItemByName(this.DrawMaxValueUntilIntersectionId);
                if (drawMaxValueUntilIntersectionSetting != null)
                    drawMaxValueUntilIntersectionSetting.VisibilityMode = VisibilityMode.Hidden;

                settings.AddRange(historSettings);

                return settings;
            }
            set
            {
                // Settings are ignored entirely while step profiles are not allowed, so no reload
                // or histogram change happens then.
                if (chart != null
                    && chart.VolumeAnalysisRenderersSet != null
                    && !chart.VolumeAnalysisRenderersSet.AllowStepProfile)
                    return;

                base.Settings = value;

                var customSession = value.GetItemByName("Session template");
                if (customSession?.Value is SelectItem selectCustomSesstion)
                {
                    // The template is looked up by the selected item's value as a string; the
                    // property setter reloads only if the template object changes.
                    CustomSessionTemplate = Core.Instance.CustomSessions[selectCustomSesstion.Value?.ToString()];
                }

                if (value.GetItemByName(StepProfilePeriodSetting) is SettingItemSelectorLocalized stepSetting)
                {
                    // Converts the selector's boxed int back to StepProfilePeriod; the setter
                    // reloads only if the value changed.
                    this.StepValue = (StepProfilePeriod)(int)((SelectItem)stepSetting.Value).Value;
                }

                if (value.GetItemByName(this.StepCoefficientId) is SettingItemInteger selectorInt)
                {
                    this.StepCoefficient = (int)selectorInt.Value;
                }

                if (value.GetItemByName(this.MaxWitdhPercentId) is SettingItemInteger selectorBarsWidth)
                {
                    // Written to the field directly, so the width changes without a reload.
                    this._maxWidthPercent = (int)selectorBarsWidth.Value;
                }

                // The full list is also passed to the histogram settings, which apply their own
                // items, such as colours and the displayed field.
                this.HistogramSettings.Settings = value;
            }
        }
        #endregion
    }
}
