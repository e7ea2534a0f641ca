/*
 * Loads VWAP history on a pool task and keeps a per-range index over it. LoadHistoricalData
 * cancels any earlier load, and the task installs its result through SetHistory unless a newer
 * call has cancelled it. SetHistory swaps the history, its event subscriptions and the index
 * together, and live history events then extend the index and reach the listeners. One lock guards
 * the token, the swap and index edits, and events are raised outside it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;

namespace ClientPlatformPluginsUiElements.Renderers.Chart.VolumeAnalysis
{
    /// <summary>
    /// Loads a VWAP renderer's history (the symbol's VWAP aggregation) in the background, one request at a time, keeps
    /// the index of each range's last item and the last item, and tells its listeners when loading starts or ends and
    /// when the live history adds or updates an item.
    /// </summary>
    public class VwapHistoryManager : IDisposable
    {
        private readonly object sync = new object();
        private CancellationTokenSource cancellation;
        private Action dataLoadChanged;
        private Action<IVwapHistoryItem> newVwapItem;
        private Action<IVwapHistoryItem> vwapItemUpdated;

        public bool IsLoading { get; private set; }

        public bool IsLoadedSuccessfully { get; private set; }

        public HistoricalData HistoricalData { get; private set; }

        public IVwapHistoryItem LastVwapItem { get; private set; }

        /// <summary>For each range, in order, the index of its last item in the history.</summary>
        public IList<int> LastVwapByRangeIndex { get; private set; } = new List<int>();

        public void AddDataLoadChangedHandler(Action handler) => this.dataLoadChanged += handler;

        public void RemoveDataLoadChangedHandler(Action handler) => this.dataLoadChanged -= handler;

        public void AddNewVwapItemHandler(Action<IVwapHistoryItem> handler) => this.newVwapItem += handler;

        public void RemoveNewVwapItemHandler(Action<IVwapHistoryItem> handler) => this.newVwapItem -= handler;

        public void AddVwapItemUpdatedHandler(Action<IVwapHistoryItem> handler) => this.vwapItemUpdated += handler;

        public void RemoveVwapItemUpdatedHandler(Action<IVwapHistoryItem> handler) => this.vwapItemUpdated -= handler;

        /// <summary>Drops what was loaded and loads the request's history in the background.</summary>
        public void LoadHistoricalData(HistoryRequestParameters requestParameters)
        {
            // Cancel runs first, so the previous history is unsubscribed and disposed and a
            // running load sees its token cancelled before the new token is installed.
            this.Cancel();
            var tokenSource = new CancellationTokenSource();
            lock (this.sync)
                this.cancellation = tokenSource;
            requestParameters.CancellationToken = tokenSource.Token;
            this.IsLoading = true;
            this.IsLoadedSuccessfully = false;
            this.dataLoadChanged?.Invoke();
            Task.Run(() =>
            {
                HistoricalData history = null;
                try
                {
                    history = requestParameters.Symbol.GetHistory(requestParameters);
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
                lock (this.sync)
                {
                    // A later Load or Cancel has cancelled this token, so the result has no owner:
                    // it is disposed, and state, flags and events are left to the newer call.
                    if (tokenSource.IsCancellationRequested)
                    {
                        history?.Dispose();
                        return;
                    }
                    this.SetHistory(history);
                    // A failed or thrown request leaves history null, so the load ends with
                    // IsLoadedSuccessfully false while IsLoading still turns false.
                    this.IsLoadedSuccessfully = history != null;
                    this.IsLoading = false;
                }
                this.dataLoadChanged?.Invoke();
            });
        }

        /// <summary>Stops the loading (if any) and releases the loaded history.</summary>
        public void Cancel()
        {
            lock (this.sync)
            {
                this.cancellation?.Cancel();
                this.cancellation = null;
                this.SetHistory(null);
                this.IsLoadedSuccessfully = false;
            }
            // The event fires only when a load was running; cancelling an idle or finished manager
            // clears the history without notifying anyone.
            if (this.IsLoading)
            {
                this.IsLoading = false;
                this.dataLoadChanged?.Invoke();
            }
        }

        public void Dispose()
        {
            this.Cancel();
            this.dataLoadChanged = null;
            this.newVwapItem = null;
            this.vwapItemUpdated = null;
        }

        private void SetHistory(HistoricalData history)
        {
            if (this.HistoricalData != null)
            {
                this.HistoricalData.NewHistoryItem -= this.OnNewHistoryItem;
                this.HistoricalData.HistoryItemUpdated -= this.OnHistoryItemUpdated;
                this.HistoricalData.Dispose();
            }
            this.HistoricalData = history;
            // LastVwapItem is cleared before the rebuild because AddToRanges compares each item
            // with it; a stale item could merge the first range into the old one.
            this.LastVwapItem = null;
            var lastByRange = new List<int>();
            if (history != null)
            {
                // Rebuilds the index from the start: for items with RangeIndex 0, 0, 1, 1, 1 the
                // list goes [0], [1], [1, 2], [1, 3], [1, 4], which holds the last index of each
                // range.
                for (int i = 0; i < history.Count; i++)
                    this.AddToRanges(lastByRange, history[i, SeekOriginHistory.Begin] as IVwapHistoryItem, i);
                history.NewHistoryItem += this.OnNewHistoryItem;
                history.HistoryItemUpdated += this.OnHistoryItemUpdated;
            }
            this.LastVwapByRangeIndex = lastByRange;
        }

        private void AddToRanges(IList<int> lastByRange, IVwapHistoryItem item, int index)
        {
            if (item == null)
                return;
            // Only the previous item is compared, so a range index that comes back after another
            // range gets a new entry rather than extending its old one; non-VWAP items are
            // skipped, but their positions still count.
            if (this.LastVwapItem != null && this.LastVwapItem.RangeIndex == item.RangeIndex && lastByRange.Count > 0)
                lastByRange[lastByRange.Count - 1] = index;
            else
                lastByRange.Add(index);
            this.LastVwapItem = item;
        }

        private void OnNewHistoryItem(object sender, HistoryEventArgs e)
        {
            if (e.HistoryItem is not IVwapHistoryItem item)
                return;
            // The new item is taken to be the last, at Count - 1, and the lock keeps a concurrent
            // SetHistory from swapping the list mid-edit.
            lock (this.sync)
                this.AddToRanges(this.LastVwapByRangeIndex, item, this.HistoricalData.Count - 1);
            this.newVwapItem?.Invoke(item);
        }

        private void OnHistoryItemUpdated(object sender, HistoryEventArgs e)
        {
            if (e.HistoryItem is not IVwapHistoryItem item)
                return;
            // An update changes an existing item, so only LastVwapItem moves and the range index
            // list stays as it is.
            this.LastVwapItem = item;
            this.vwapItemUpdated?.Invoke(item);
        }
    }
}
