/*
 * Represents one table row for a historical symbol with an aggregation and a date interval, along
 * with the number of stored history items, which is loaded in the background. The constructor
 * starts the load straight away. When the storage info arrives, the count is kept and OnUpdate is
 * raised so the row can refresh. Dispose cancels a load that has not started yet, and failures are
 * logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Table;
using System.Threading;
using System.Threading.Tasks;
using App.Text;

namespace HistoricalSymbolsManagerScreenPlugin
{
    internal sealed partial class HistoryDescriptionItem : TableItem
    {
        private readonly HistoricalSymbol historicalSymbol;
        public readonly HistoryAggregation Aggregation;
        public readonly Interval<DateTime> Interval;
        private readonly CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Null until the load finishes, and stays null if the load is cancelled or fails.
        /// </summary>
        private int? itemsCount;

        public override List<TableColumnDefinition> ColumnsDefinition => columns;

        /// <summary>
        /// Shared by every row: symbol, from, to and count columns, each 70 wide, with comparison
        /// types matching their values.
        /// </summary>
        private static readonly List<TableColumnDefinition> columns = new List<TableColumnDefinition>
        {
            new TableColumnDefinition(loc.key(StringTable.SymbolColumn()), TableComparingType.String, 70), 
            new TableColumnDefinition(loc.key(StringTable.FromColumn()), TableComparingType.DateTime, 70), 
            new TableColumnDefinition(loc.key(StringTable.ToColumn()), TableComparingType.DateTime, 70), 
            new TableColumnDefinition(loc.key(StringTable.CountColumn()), TableComparingType.Number, 70)
        };

        /// <summary>
        /// Leaves every field unset and starts no load, which is why Dispose checks the token
        /// source for null.
        /// </summary>
        public HistoryDescriptionItem()
        {
        }

        public HistoryDescriptionItem(HistoricalSymbol historicalSymbol, HistoryAggregation aggregation, Interval<DateTime> interval)
        {
            this.historicalSymbol = historicalSymbol;
            this.Aggregation = aggregation;
            this.Interval = interval;
            this.cancellationTokenSource = new CancellationTokenSource();
            // Because the load begins during construction, the count can arrive at any time after
            // the row exists.
            this.LoadItemsCount(this.cancellationTokenSource.Token);
        }

        public override void Dispose()
        {
            if (this.cancellationTokenSource != null)
            {
                // The source is cancelled before it is disposed, so a pending task sees the signal
                // while the token is still valid.
                this.cancellationTokenSource.Cancel();
                this.cancellationTokenSource.Dispose();
            }
            base.Dispose();
        }

        private void LoadItemsCount(CancellationToken s)
        {
            Task.Factory.StartNew((Action) (() =>
            {
                try
                {
                    // Checked again inside the task to cover a cancellation that lands between
                    // scheduling and running.
                    if (s.IsCancellationRequested)
                        return;
                    // The request uses the symbol id and aggregation and asks only for
                    // bounds-scope info, from which the item count is read.
                    HistoryStorageInfo historyStorageInfo = this.historicalSymbol.GetInfo(new HistoryDescription(((Symbol) this.historicalSymbol).Id, this.Aggregation),
                        HistoryStorageInfoScope.Bounds);
                    this.itemsCount = new int?(historyStorageInfo.ItemsCount);
                    this.OnUpdate();
                }
                catch (Exception ex)
                {
                    // Any failure is logged, and the count is left null.
                    Core.Instance.Loggers.Log(ex);
                }
            }), s);
        }
    }
}
