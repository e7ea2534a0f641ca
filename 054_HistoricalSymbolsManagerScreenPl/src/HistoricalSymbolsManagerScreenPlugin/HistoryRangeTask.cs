/*
 * Downloads a historical symbol's history for one aggregation over one date range, and reports its
 * state and progress through events. Start and Stop only assign TaskState; the setter starts a
 * download on Processing, cancels on Created, and pins progress at 1 on Completed. The download
 * splits the range into sub-intervals by the symbol's downloading step and runs
 * DownloadContext.Run on a background task with a cancellation token. Once the state is Completed,
 * further state changes are ignored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace HistoricalSymbolsManagerScreenPlugin
{
    ///<inheritdoc/>
    internal sealed partial class HistoryRangeTask : IHistoryProcessingTask
    {
        #region Events

        ///<inheritdoc/>
        public event Action<HistoryTaskStateEnum> TaskStateChanged;

        ///<inheritdoc/>
        public event Action<string> ProgressChanged;

        #endregion Events

        #region Properties

        ///<inheritdoc/>
        public HistoryTaskStateEnum TaskState
        {
            get { return taskState; }
            private set
            {
                // Completed is final: once it is set, later Start or Stop calls change nothing and
                // raise no event.
                if (taskState == HistoryTaskStateEnum.Completed)
                    return;

                taskState = value;
                switch (taskState)
                {
                    case HistoryTaskStateEnum.Processing:
                        // StartDownloading runs before TaskStateChanged fires, so listeners get
                        // ProgressChanged first and TaskStateChanged afterwards.
                        StartDownloading();
                        break;
                    case HistoryTaskStateEnum.Created:
                        // Going back to Created cancels the running download's token; the null
                        // check covers Stop on a task that never started or was disposed.
                        cancellationTokenSource?.Cancel();
                        break;
                    case HistoryTaskStateEnum.Completed:
                        progress = 1;
                        break;
                }

                TaskStateChanged?.Invoke(taskState);
            }
        }

        ///<inheritdoc/>
        public string Description { get { return $"{StringTable.loaded()}{historicalSymbol.Name}{StringTable.separator()}{aggregation}{StringTable.separator()}{interval}"; } }

        ///<inheritdoc/>
        public string ProgressValue { get { return progress.ToString(StringTable.progressFormat()); } }

        #endregion Properties

        #region Private Fields

        private HistoryTaskStateEnum taskState;
        private float progress;
        private CancellationTokenSource cancellationTokenSource;

        private readonly HistoricalSymbol historicalSymbol;
        private readonly HistoryAggregation aggregation;
        private readonly Interval<DateTime> interval;

        #endregion Private Fields

        #region Constructors

        public HistoryRangeTask(HistoricalSymbol symbol, HistoryAggregation historyAggregation, Interval<DateTime> range)
        {
            historicalSymbol = symbol;
            aggregation = historyAggregation;
            interval = range;
        }

        #endregion Constructors

        #region Methods

        ///<inheritdoc/>
        public void Dispose()
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
                cancellationTokenSource = null;
            }
        }

        ///<inheritdoc/>
        public void Start()
        {
            TaskState = HistoryTaskStateEnum.Processing;
        }

        ///<inheritdoc/>
        public void Stop()
        {
            TaskState = HistoryTaskStateEnum.Created;
        }

        private void StartDownloading()
        {
            var context = new DownloadContext();
            context.Owner = this;
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;
            // The context carries the whole range length in ticks, the array of sub-intervals and
            // the owning task to Run.
            context.TotalTicks = interval.GetLength().Ticks;
            context.Intervals = interval.Split(historicalSymbol.GetHistoryDownloadingStep(aggregation), false).ToArray();
            // Progress is reset to 0 and announced before the background work starts, so a
            // restarted task does not show its old value.
            progress = 0;
            ProgressChanged?.Invoke(ProgressValue);

            // The token is passed to StartNew, so a cancellation that happens before the task is
            // scheduled keeps Run from starting.
            Task.Factory.StartNew(context.Run, token);
        }

        #endregion Methods

        private sealed partial class DownloadContext
        {
            public Interval<DateTime>[] Intervals;
            public HistoryRangeTask Owner;
            public long TotalTicks;
        }
    }
}
