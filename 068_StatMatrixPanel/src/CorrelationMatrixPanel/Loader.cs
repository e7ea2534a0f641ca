/*
 * Keeps symbols in two lists, pending and loaded, and works through the pending ones on a
 * background task. For each one it resolves the platform symbol, reports progress through
 * OnLoaded, attaches quote and trade handlers, requests history and hands it to OnResponce.
 * Symbols whose state is Fine join the loaded list, and the others are kept pending for the next
 * run. Cancel swaps the token source so that a running task stops at its next check. Both lists
 * and Status are shared between the caller's thread and that task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace CorrelationMatrixPanel
{
    sealed internal partial class Loader
    {
        public event LoaderAction? OnLoaded;
        public event LoaderResponce? OnResponce;

        #region Properties

        public List<Symbol> NonLoadedSymbols { get; private set; }
        public List<Symbol> LoadedSymbols { get; private set; }
        public LoaderStatus Status { get; private set; }

        #endregion Properties

        #region Fields

        private readonly CorrelationParams light;
        private CancellationTokenSource tokenSrc;
        #endregion Fields
        public Loader(CorrelationParams light)
        {
            NonLoadedSymbols = new List<Symbol>();
            LoadedSymbols = new List<Symbol>();

            tokenSrc = new CancellationTokenSource();
            this.light = light;
        }

        #region Methods

        internal void AddSymbols(IList<Symbol> symbols)
        {
            // Only LoadedSymbols is checked, so adding a symbol that is already pending queues it
            // a second time.
            foreach (var symbol in symbols)
                if (!LoadedSymbols.Exists(s => s.CompareTo(symbol) == 0))
                    NonLoadedSymbols.Add(symbol);
        }
        public async Task LoadRemaining()
        {
            // Stops any earlier run first, so this run starts with a fresh token.
            Cancel();
            Status = LoaderStatus.Loading;
            // Capturing the token matters: Cancel replaces tokenSrc, and the running task keeps
            // watching its own token, which Cancel has now cancelled.
            var token = tokenSrc.Token;
            await Task.Factory.StartNew(() =>
            {
                // Symbols that load but are not Fine collect here. Symbols that throw are logged
                // and left out.
                var newNonLoadedList = new List<Symbol>();
                foreach (var symbol in NonLoadedSymbols)
                {
                    if (token.IsCancellationRequested)
                        break;
                    try
                    {
                        var best = Core.Instance.GetSymbol(symbol.CreateInfo());
                        // The position is one-based: the third of five pending symbols reports
                        // (name, 3, 5).
                        OnLoaded?.Invoke(best.Name, NonLoadedSymbols.IndexOf(best) + 1, NonLoadedSymbols.Count);
                        if (token.IsCancellationRequested)
                            break;
                        NewSymbolHandling(symbol);
                        // History starts at the current UTC time minus Range. With a one-day
                        // Range, bars of the TimeFrame size are requested from 24 hours ago.
                        var hist = best.GetHistory(light.TimeFrame, best.HistoryType, Core.Instance.TimeUtils.DateTimeUtcNow.AddTicks(-light.Range.Ticks));
                        if (token.IsCancellationRequested)
                            break;
                        OnResponce?.Invoke(hist);
                        // Only a Fine state counts as loaded; anything else is retried on the next
                        // LoadRemaining.
                        if (best.State == BusinessObjectState.Fine)
                            LoadedSymbols.Add(best);
                        else
                            newNonLoadedList.Add(symbol);
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                }
                // After a cancelled run the pending list is left unchanged, and Status keeps the
                // value that Cancel set.
                if (!token.IsCancellationRequested)
                {
                    NonLoadedSymbols = newNonLoadedList;
                    Status = LoaderStatus.Ready;
                }
                // Not started with the token: the body checks it itself, so a run cancelled before it starts does not
                // throw into the panel's handlers that await it.
            });

        }

        /// <summary>
        /// Every loaded symbol is queued again ahead of the pending ones, forcing a full reload.
        /// </summary>
        public async Task Start()
        {
            Cancel();
            // Loaded symbols go ahead of pending ones, so the reload keeps the current order
            // before any new symbols.
            NonLoadedSymbols = LoadedSymbols.Concat(NonLoadedSymbols).ToList();
            LoadedSymbols.Clear();
            await LoadRemaining();
        }
        public void Cancel()
        {
            // A cancelled source cannot be reused, so it is replaced after being cancelled.
            tokenSrc.Cancel();
            tokenSrc = new CancellationTokenSource();
            Status = LoaderStatus.Ready;
        }
        internal void ClearAll()
        {
            NonLoadedSymbols.Clear();
            // Handlers are detached from loaded symbols before that list is emptied.
            foreach (var symbol in LoadedSymbols)
                RemoveHandling(symbol);
            LoadedSymbols.Clear();
        }

        internal void RemoveSymbol(string symbolName)
        {
            // The lookup is by Name and takes the first match; if there is none, it passes null,
            // which the overload ignores.
            var symbolToRemove = LoadedSymbols.Find(s => s.Name == symbolName);
            RemoveSymbol(symbolToRemove);
        }

        internal void RemoveSymbol(Symbol symbolToRemove)
        {
            if (symbolToRemove == null)
                return;
            RemoveHandling(symbolToRemove);
            LoadedSymbols.Remove(symbolToRemove);
        }

        internal void ApplyColumnOrder(IList<string> settings)
        {
            // Rebuilds LoadedSymbols in the order of the given ids. Ids with no loaded symbol are
            // skipped, and loaded symbols whose id is not listed are dropped. For example, ids [B,
            // A] with loaded [A, B, C] give [B, A].
            var arranged = new List<Symbol>();
            foreach (var keyId in settings)
            {
                var findLoaded = LoadedSymbols.Find(x => x.Id == keyId);
                if (findLoaded != null)
                    arranged.Add(findLoaded);
            }
            LoadedSymbols = arranged;
        }

        #endregion Methods


        #region First Priority

        private void RemoveHandling(Symbol symbol)
        {
            if (symbol is null)
                return;
            // This is the counterpart of NewSymbolHandling; both ignore null.
            symbol.NewQuote -= Symbol_NewQuote;
            symbol.NewLast -= Symbol_NewLast;
        }
        private void NewSymbolHandling(Symbol symbol)
        {
            if (symbol is null)
                return;
            symbol.NewQuote += Symbol_NewQuote;
            symbol.NewLast += Symbol_NewLast;
        }

        private void Symbol_NewLast(Symbol symbol, Last last)
        {
        }
        private void Symbol_NewQuote(Symbol symbol, Quote quote)
        {
        }
        #endregion First Priority
    }
}
