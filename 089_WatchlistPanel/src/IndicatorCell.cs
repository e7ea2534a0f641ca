/*
 * Holds one indicator, the historical data it is calculated on, and its symbol, aggregation and
 * process status, for one watchlist cell. AttachHistory and DetachHistory swap the history the
 * indicator is added to, ApplySettings pushes new settings into it, and Dispose tears the pair
 * down. IsEnoughForCalculation tells whether the loaded bars cover what the indicator asks for.
 */
namespace WatchlistPanel
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// An indicator calculated for a single symbol in a given time aggregation.
    /// </summary>
    internal class IndicatorCell : IDisposable
    {
        #region Properties

        /// <summary>
        /// Range indicators are checked first: the history must start less than one bar after now
        /// minus MinHistoryRange. For example, with a one-day range and one-minute bars, history
        /// starting 30 seconds late passes and history starting 90 seconds late fails. Other
        /// watchlist indicators need Count of at least MinHistoryDepths, and any other indicator is
        /// never enough.
        /// </summary>
        public bool IsEnoughForCalculation => Indicator switch
        {
            IRangeWatchlistIndicator rangeIndicator =>
                HistoricalData.FromTime - (Core.Instance.TimeUtils.DateTimeUtcNow - rangeIndicator.MinHistoryRange) < HistoricalData.Aggregation.GetPeriod.Duration,
            IWatchlistIndicator watchlistIndicator => Indicator.Count >= watchlistIndicator.MinHistoryDepths,
            _ => false,
        };

        public bool RequireReloading { get; set; }

        public IndicatorDescriptor IndicatorDescription { get; set; }

        public Period TimeAggregation { get; set; }

        public Symbol Symbol { get; set; }

        public Indicator Indicator { get; set; }

        public HistoricalData HistoricalData { get; set; }

        public 쓖쒻 ProcessStatus { get; set; }

        #endregion

        #region Methods

        public void Dispose()
        {
            // An unfinished volume-analysis calculation is aborted before its history is disposed.
            if (Indicator is IVolumeAnalysisIndicator && Indicator.HistoricalData?.VolumeAnalysisCalculationProgress != null)
            {
                var history = Indicator.HistoricalData;

                if (history == null || history.VolumeAnalysisCalculationProgress.State != VolumeAnalysisCalculationState.Finished)
                    Indicator.HistoricalData?.VolumeAnalysisCalculationProgress.AbortLoading();
            }

            if (Indicator != null)
                HistoricalData?.RemoveIndicator(Indicator);

            HistoricalData?.Dispose();
            ProcessStatus = 쓖쒻.쓢쓸쒠;
        }

        internal void AttachHistory(HistoricalData history)
        {
            if (history == null)
                return;

            // Detaching first removes the indicator from any previous history and clears it.
            DetachHistory();
            HistoricalData = history;
            HistoricalData.AddIndicator(Indicator);
            IndicatorDescription.ShortName = Indicator.ShortName;
        }

        internal void ApplySettings(IList<SettingItem> settings)
        {
            Indicator.Settings = settings;
            Indicator.Refresh();
        }

        internal void DetachHistory()
        {
            if (HistoricalData != null)
            {
                HistoricalData.RemoveIndicator(Indicator);
                HistoricalData.Dispose();
                HistoricalData = null;
            }

            if (Indicator != null)
            {
                Indicator.Clear();
                Indicator.HistoricalData?.Dispose();
            }
        }

        public override string ToString() => $"{Symbol}{a.z.쒇()}{Indicator.ShortName}{a.z.쒇()}{TimeAggregation}";

        #endregion
    }
}
