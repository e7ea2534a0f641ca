/*
 * Queues indicator cells for background calculation on a BufferedProcessor and tracks each queued
 * cell with a process record in processes. Push cancels any earlier record for the cell, detaches
 * its history and registers a fresh record before queueing. Process finds that record, loads
 * enough history, attaches it, waits for volume analysis when needed and sets the cell's status,
 * and the record is passed to processes.쓢 however the run ends. Cancel marks records canceled so a
 * run still loading history stops before attaching it.
 */
namespace WatchlistPanel
{
    using System;
    using System.Linq;
    using System.Threading;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Manages Indicator calculations for different symbols representing watchlists. 
    /// </summary>
    internal class IndicatorsProcessor : BufferedProcessor<IndicatorCell>
    {
        #region Lifecycle

        private const int MaxProcesses = 10;
        private readonly TimeSpan maxHistoryPeriod;
        private readonly 쓖쒋 processes = new();

        public IndicatorsProcessor()
        {
            // Two branding names get five worker threads; otherwise the count is half the
            // processor count with a minimum of one, so 8 cores give 4 and 1 core gives 1.
            if (Application.Instance.BrandingInformation?.ApplicationName == a.z.쑻()
                || Application.Instance.BrandingInformation?.ApplicationName == a.z.쒁())
                ProcessTreadsCount = 5;
            else
                ProcessTreadsCount = Math.Max(1, Environment.ProcessorCount / 2);

            maxHistoryPeriod = TimeSpan.FromDays(36500);
        }

        public bool IsLoading => processes.IsLoading;

        public 쓖쒸[] AllProcesses => processes.Items;

        #endregion

        #region Pushing

        public override void Push(IndicatorCell subject)
        {
            if (subject == null)
                return;

            // Cancelling first means a run still loading history for this cell returns without
            // attaching it.
            Cancel(subject);

            subject.DetachHistory();

            var process = new 쓖쒸
            {
                IsCanceled = false,
                Process = subject,
            };

            processes.쒵(process);
            base.Push(subject);
        }

        #endregion

        #region Processing

        protected override void Process(IndicatorCell subject)
        {
            if (subject?.Indicator is not IWatchlistIndicator indicator)
                return;

            var process = FindProcess(subject);

            // A cell without a matching record is not calculated.
            if (process == null)
                return;

            try
            {
                subject.ProcessStatus = 쓖쒻.쓢쓸쒩;

                if (subject.Symbol.Connection == null)
                {
                    subject.ProcessStatus = 쓖쒻.쓢쓸쒠;
                    process.IsCanceled = true;
                    return;
                }

                if (!IsSymbolSupported(subject.Symbol))
                {
                    subject.ProcessStatus = 쓖쒻.쓢쓸쒯;
                    process.IsCanceled = true;
                    return;
                }

                // By default twice the minimum depth is requested. Range indicators on non-tick
                // periods instead request the range divided by the bar length, so a one-day range
                // on five-minute bars gives 288 bars.
                var neededBars = indicator.MinHistoryDepths * 2;

                if (indicator is IRangeWatchlistIndicator rangeIndicator)
                    if (subject.TimeAggregation.BasePeriod != BasePeriod.Tick)
                        neededBars = (int)(rangeIndicator.MinHistoryRange.Ticks / subject.TimeAggregation.Ticks);

                var history = subject.Symbol.GetHistory(subject.TimeAggregation, subject.Symbol.HistoryType, neededBars);

                // Cancel may have run while history was loading; the finally block still passes
                // the record to processes.쓢.
                if (process.IsCanceled)
                    return;

                // Loading no more than the requested bar count gives one status, and loading more
                // gives the other.
                subject.ProcessStatus = history.Count <= neededBars
                    ? 쓖쒻.쓢쓸쒺
                    : 쓖쒻.쓢쒀;

                subject.AttachHistory(history);
                if (subject.Indicator is IVolumeAnalysisIndicator volumeIndicator)
                {
                    var loadingProgress = subject.Indicator.HistoricalData.CalculateVolumeProfile(new VolumeAnalysisCalculationParameters
                    {
                        DeltaCalculationType = subject.Indicator.Symbol.GetDeltaCalculationTypeForVolumeAnalysis(),
                        CalculatePriceLevels = volumeIndicator.IsRequirePriceLevelsCalculation
                    });
                    // The worker thread polls once a second until the volume profile finishes, and
                    // only then notifies the indicator.
                    while (loadingProgress.State != VolumeAnalysisCalculationState.Finished)
                    {
                        Thread.Sleep(1000);
                    }

                    volumeIndicator.VolumeAnalysisData_Loaded();
                }
            }
            catch (Exception ex)
            {
                subject.ProcessStatus = 쓖쒻.쓢쓸쒘;
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                processes.쓢(process);
            }
        }

        private 쓖쒸 FindProcess(IndicatorCell cell) => processes.Items.FirstOrDefault(item => item != null && item.Process.Equals(cell));

        internal void Cancel(IndicatorCell cell)
        {
            // Every matching record is marked canceled, not only the first.
            foreach (var item in processes.Items.Where(process => process != null && process.Process.Equals(cell)))
            {
                item.IsCanceled = true;
                processes.쓢(item);
            }
        }

        internal void Reset() => processes.쒵();

        #endregion

        #region Methods

        internal static bool IsSymbolSupported(Symbol symbol) => true;

        #endregion
    }
}
