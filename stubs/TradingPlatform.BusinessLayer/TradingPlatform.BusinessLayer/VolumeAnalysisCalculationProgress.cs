// Stand-in for the trading platform's API: a running volume analysis calculation of loaded history; the stand-in calculates at once from each item's own volume.
using System;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationProgress : IDisposable
    {
        private readonly ManualResetEventSlim done = new ManualResetEventSlim();

        internal VolumeAnalysisCalculationProgress(HistoricalData history, VolumeAnalysisCalculationParameters parameters)
        {
            foreach (var item in history)
            {
                double volume = item[PriceType.Volume];
                if (double.IsNaN(volume))
                    continue;
                var data = new VolumeAnalysisData { TimeLeft = item.TimeLeft };
                data.Total.Volume = volume;
                if (parameters.CalculatePriceLevels)
                    data.PriceLevels[item[PriceType.Close]] = new VolumeAnalysisItem { Volume = volume };
                item.VolumeAnalysisData = data;
            }
            history.OnHistoryItemVolumeAnalysisUpdated();
            this.done.Set();
        }

        public bool IsAborted { get; private set; }

        public void Wait(CancellationToken token) => this.done.Wait(token);

        public void AbortLoading() => this.IsAborted = true;

        public void Dispose() => this.done.Dispose();
    }
}
