// Stand-in for the trading platform's API: calculates a symbol's volume profile for a time range in the background from
// the history its connection gives (trades where the vendor gives ticks, else one-minute bars, each taken as one print at
// its close; a print's side is its aggressor flag, or its tick direction when the flag isn't set or the request asks for it).
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisManager
    {
        public IVolumeAnalysisCalculationTask CalculateProfile(VolumeAnalysisCalculationRequest request)
        {
            var task = new VolumeAnalysisCalculationTask();
            Task.Run(() => Calculate(request, task));
            return task;
        }

        private static void Calculate(VolumeAnalysisCalculationRequest request, VolumeAnalysisCalculationTask task)
        {
            var progress = task.Progress;
            try
            {
                progress.SetState(VolumeAnalysisCalculationState.Loading);
                var symbol = request.Symbol;
                var period = symbol.HistoryMetadata?.AllowedPeriodsHistoryAggregationTime?.Contains(Period.TICK1) == true ? Period.TICK1 : Period.MIN1;
                var history = symbol.GetHistory(new HistoryAggregationTime(period, HistoryType.Last), request.From, request.To).ToList();
                progress.SetState(VolumeAnalysisCalculationState.Processing);

                double previousPrice = double.NaN;
                var direction = TickDirection.None;
                for (int i = 0; i < history.Count && !progress.IsAborted; i++)
                {
                    var item = history[i];
                    double price = item[PriceType.Close];
                    double size = item[PriceType.Volume];
                    direction = Symbol.DetermineTickDirection(previousPrice, price, direction);
                    previousPrice = price;
                    if (double.IsNaN(price) || double.IsNaN(size))
                        continue;
                    var side = item is HistoryItemLast last && last.AggressorFlag != AggressorFlag.NotSet && request.DeltaCalculationType == DeltaCalculationType.AggressorFlag
                        ? last.AggressorFlag
                        : Symbol.ConvertTickDirection(direction);

                    if (!task.Result.PriceLevels.TryGetValue(price, out var level))
                        task.Result.PriceLevels[price] = level = new VolumeAnalysisItem();
                    level.AddTrade(size, side, request.FilteredVolume);
                    task.Result.Total.AddTrade(size, side, request.FilteredVolume);
                    task.Result.OnItemUpdated(price, level);
                    progress.SetProgress((i + 1) * 100 / history.Count);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            progress.SetState(VolumeAnalysisCalculationState.Finished);
        }
    }
}
