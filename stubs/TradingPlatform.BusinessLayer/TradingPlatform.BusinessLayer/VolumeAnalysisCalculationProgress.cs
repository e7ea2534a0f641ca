// Stand-in for the trading platform's API: a running volume analysis calculation of loaded history; the stand-in calculates at once
// from each item's own volume (one print at its close, as Core.VolumeAnalysis takes a bar).
using System;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationProgress : IDisposable
    {
        private readonly ManualResetEventSlim done = new ManualResetEventSlim();

        internal VolumeAnalysisCalculationProgress(HistoricalData history, VolumeAnalysisCalculationParameters parameters)
        {
            double previousClose = double.NaN;
            var direction = TickDirection.None;
            foreach (var item in history)
            {
                double volume = item[PriceType.Volume];
                double close = item[PriceType.Close];
                direction = Symbol.DetermineTickDirection(previousClose, close, direction);
                previousClose = close;
                if (double.IsNaN(volume))
                    continue;
                // The bar is taken as one print of its volume at its close, its side by its tick direction.
                var data = new VolumeAnalysisData { TimeLeft = item.TimeLeft };
                data.Total.AddTrade(volume, Symbol.ConvertTickDirection(direction), parameters.FilteredVolume);
                if (parameters.CalculatePriceLevels)
                    data.PriceLevels[close] = new VolumeAnalysisItem { Volume = volume };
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
