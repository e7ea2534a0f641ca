/*
 * Turns Last trades, from both a stored tick series and live quotes, into power-trade zone items
 * for the platform. Before the type is first used, the static constructor checks the signatures of
 * the Core assembly and of this one, and checks that their product and version match; any failure
 * ends the process. Initialize builds a DataManager from the power-trades aggregation parameters.
 * AggregateHistory feeds each stored Last item through it and collects the zones it emits, while
 * ProcessQuote does the same for each live Last and raises one event per zone. Both paths share
 * the one DataManager, so its tick buffer and open zone carry on from history into live quotes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.PowerTrades;
using PowerTradesEngine;

namespace HistoryProcessorPowerTrades
{
    public class HistoryProcessorPowerTrades : HistoryProcessor
    {
        /// <summary>
        /// Set only in Initialize, and used directly by AggregateHistory and ProcessQuote, so
        /// Initialize must have run with a power-trades aggregation before either is called.
        /// </summary>
        private DataManager _dataManager;

        /// <summary>
        /// Runs once, before first use of the type; any failed check calls Environment.Exit(0)
        /// inside the guard, so no instance is ever built.
        /// </summary>
        static HistoryProcessorPowerTrades()
        {
            FileSignatureGuard.EnsureSigned(typeof(Core).Assembly.Location);
            FileSignatureGuard.EnsureSigned(typeof(HistoryProcessorPowerTrades).Assembly.Location);
            AssemblyGuard.EnsureMatching(typeof(Core).Assembly, typeof(HistoryProcessorPowerTrades).Assembly);
        }

        public static HistoryAggregation GetInfo()
        {
            return new HistoryAggregationPowerTrades();
        }

        /// <summary>
        /// Live subscription is to Last quotes, the only quote type ProcessQuote handles.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Last;

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            base.Initialize(historyRequestParameters);

            var historyAggregation = historyRequestParameters.Aggregation as HistoryAggregationPowerTrades;
            // With any other aggregation type _dataManager stays null.
            if (historyAggregation == null)
            {
                return;
            }

            // CustomTickSize is nullable: when it is null, UseCustomTickSize is false and
            // DataManager reads Symbol.TickSize instead, so the 0 stored here is never used.
            _dataManager = new DataManager(historyAggregation.Parameters)
            {
                Symbol = historyRequestParameters.Symbol,
                UseCustomTickSize = historyAggregation.Parameters.CustomTickSize != null,
                CurrentTickSize = historyAggregation.Parameters.CustomTickSize ?? 0
            };

            // Init runs again here because the constructor's own Init ran before Symbol was set,
            // which left the price band at 0; only this call computes it from the tick size.
            _dataManager.Init();
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            var items = new List<IHistoryItem>();
            var cancellationToken = historyHolder.RequestParameters.CancellationToken;

            // The request's aggregation must be a tick aggregation of Last history; anything else
            // throws with a message from StringTable.
            var aggregation = historyHolder.RequestParameters.Aggregation as HistoryAggregationTick;
            if (aggregation == null)
            {
                throw new InvalidOperationException(StringTable.AggregationTypeError());
            }

            if (aggregation.HistoryType != HistoryType.Last)
            {
                throw new InvalidOperationException(StringTable.HistoryTypeError());
            }

            for (int i = 0; i < historyHolder.History.Count; i++)
            {
                // On cancellation the zones found so far are returned rather than dropped.
                if (cancellationToken.IsCancellationRequested)
                {
                    return items;
                }

                // Items that are not HistoryItemLast are skipped and never reach the tick buffer.
                if (!(historyHolder.History[i] is HistoryItemLast last))
                {
                    continue;
                }

                // Direction is left at None so DataManager derives it from the price change
                // against the previous tick.
                var result = _dataManager.Process(new TradeTick
                {
                    Price = last.Price,
                    Volume = last.Volume,
                    Time = last.TimeLeft
                });

                if (result == null)
                {
                    continue;
                }

                items.AddRange(result);
                // The returned list is emptied once its zones are copied into items.
                result.Clear();
            }

            return items;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            if (messageQuote is Last last)
            {
                // Live quotes use Size as volume and the quote's own time, where stored items use
                // Volume and TimeLeft.
                var result = _dataManager.Process(new TradeTick
                {
                    Price = last.Price,
                    Volume = last.Size,
                    Time = messageQuote.Time
                });

                if (result == null)
                {
                    return;
                }

                // Each zone is raised as its own event, in the order DataManager returned them.
                foreach (var item in result)
                {
                    OnNewHistoryItem(new HistoryEventArgs { HistoryItem = item });
                }
            }
        }

        public override void Dispose()
        {
            // Null-conditional because Initialize leaves the manager unset for other aggregation
            // types.
            this._dataManager?.Dispose();
            base.Dispose();
        }
    }
}
