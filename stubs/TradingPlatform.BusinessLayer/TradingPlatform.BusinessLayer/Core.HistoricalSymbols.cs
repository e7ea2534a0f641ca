// Stand-in for the trading platform's API: the user's historical (custom-history) symbols: added, changed and removed,
// with their events.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public event Action<HistoricalSymbol> HistoricalSymbolAdded;

        public event Action<HistoricalSymbol> HistoricalSymbolUpdated;

        public event Action<HistoricalSymbol> HistoricalSymbolRemoved;

        public void AddHistoricalSymbol(HistoricalSymbol symbol)
        {
            lock (this.HistoricalSymbols)
            {
                if (this.HistoricalSymbols.Contains(symbol))
                    return;
                this.HistoricalSymbols.Add(symbol);
            }
            this.HistoricalSymbolAdded?.Invoke(symbol);
        }

        public void RemoveHistoricalSymbol(HistoricalSymbol symbol)
        {
            lock (this.HistoricalSymbols)
            {
                if (!this.HistoricalSymbols.Remove(symbol))
                    return;
            }
            this.HistoricalSymbolRemoved?.Invoke(symbol);
        }

        /// <summary>Tells of a change of one of the user's historical symbols.</summary>
        internal void OnHistoricalSymbolUpdated(HistoricalSymbol symbol)
        {
            bool listed;
            lock (this.HistoricalSymbols)
                listed = this.HistoricalSymbols.Contains(symbol);
            if (listed)
                this.HistoricalSymbolUpdated?.Invoke(symbol);
        }
    }
}
