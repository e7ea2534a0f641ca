/*
 * Holds one symbol and keeps it subscribed to its day bar feed and to one price feed chosen by its
 * history type: last trades, mark prices or quotes. A fake symbol is replaced by the one the core
 * resolves from its create info before subscribing. When a connection reaches Connected and its id
 * matches the symbol's connection id, the symbol is set again, which re-resolves it and
 * resubscribes. Dispose drops the connection subscription and the symbol's handlers.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace ControlCenter
{
    internal class SymbolDataProvider : IDisposable
    {
        private Symbol symbol;

        public string Id
        {
            get
            {
                return Symbol.Id;
            }
        }

        public Symbol Symbol
        {
            get
            {
                return symbol;
            }
            private set
            {
                symbol = value;
            }
        }

        /// <summary>
        /// Subscribes to connection changes after SetSymbol, so a symbol is already held when the
        /// handler first runs; a null argument fails in SetSymbol when it reads State.
        /// </summary>
        public SymbolDataProvider(Symbol symbol)
        {
            SetSymbol(symbol);
            Core.Instance.Connections.ConnectionStateChanged += OnConnectionStateChanged;
        }

        public void Dispose()
        {
            Core.Instance.Connections.ConnectionStateChanged -= OnConnectionStateChanged;
            if (Symbol != null)
            {
                Unsubscribe(Symbol);
            }
            Symbol = null;
        }

        private void SetSymbol(Symbol newSymbol)
        {
            // Handlers come off the old symbol before the new one is resolved, so setting the same
            // symbol again does not subscribe it twice.
            if (Symbol != null)
            {
                Unsubscribe(Symbol);
            }
            if (newSymbol.State == BusinessObjectState.Fake)
            {
                newSymbol = Core.Instance.GetSymbol(newSymbol.CreateInfo());
            }
            Subscribe(newSymbol);
            Symbol = newSymbol;
        }

        private void Unsubscribe(Symbol target)
        {
            // Must take the same branch as Subscribe did, which holds while the symbol's history
            // type stays the same between the two calls.
            if (target.HistoryType == HistoryType.Last)
            {
                target.NewLast -= OnNewLast;
            }
            else if (target.HistoryType == HistoryType.Mark)
            {
                target.NewMark -= OnNewMark;
            }
            else
            {
                target.NewQuote -= OnNewQuote;
            }
            target.NewDayBar -= OnNewDayBar;
        }

        private void Subscribe(Symbol target)
        {
            if (target.HistoryType == HistoryType.Last)
            {
                target.NewLast += OnNewLast;
            }
            else if (target.HistoryType == HistoryType.Mark)
            {
                target.NewMark += OnNewMark;
            }
            else
            {
                target.NewQuote += OnNewQuote;
            }
            target.NewDayBar += OnNewDayBar;
        }

        private void OnNewDayBar(Symbol sender, DayBar dayBar)
        {
        }

        private void OnNewQuote(Symbol sender, Quote quote)
        {
        }

        private void OnNewMark(Symbol sender, Mark mark)
        {
        }

        private void OnNewLast(Symbol sender, Last last)
        {
        }

        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.NewState != ConnectionState.Connected || !(sender is Connection connection))
            {
                return;
            }
            if (Symbol.ConnectionId.Equals(connection.Id))
            {
                SetSymbol(Symbol);
            }
        }
    }
}
