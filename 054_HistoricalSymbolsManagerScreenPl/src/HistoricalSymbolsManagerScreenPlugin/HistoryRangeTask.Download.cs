using System;
using TradingPlatform.BusinessLayer;

namespace HistoricalSymbolsManagerScreenPlugin
{
    internal sealed partial class HistoryRangeTask
    {
        /// <summary>
        /// The other part of the task's download: loads the symbol's history of the aggregation piece by piece (each
        /// piece one request of the symbol's downloading step), reporting the share of the range done, until the task is
        /// stopped (its state set back) or all pieces are loaded (completed).
        /// </summary>
        private sealed partial class DownloadContext
        {
            public void Run()
            {
                var token = Owner.cancellationTokenSource?.Token ?? default;
                long done = 0;
                try
                {
                    foreach (var piece in Intervals)
                    {
                        if (token.IsCancellationRequested)
                            return;

                        Owner.historicalSymbol.GetHistory(new HistoryRequestParameters { Aggregation = Owner.aggregation, FromTime = piece.From, ToTime = piece.To });
                        done += (piece.To - piece.From).Ticks;
                        Owner.progress = TotalTicks > 0 ? (float)done / TotalTicks : 1;
                        Owner.ProgressChanged?.Invoke(Owner.ProgressValue);
                    }
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                    return;
                }

                if (!token.IsCancellationRequested)
                    Owner.TaskState = HistoryTaskStateEnum.Completed;
            }
        }
    }
}
