/*
 * Pairs a symbol with a comment for a watchlist table item; both are set once in the constructor
 * and cannot change afterwards, since the setters are private.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace WatchlistPanel
{
    public class WatchListTableItemInfoProvider
    {
        private Symbol symbol;
        private string comment;
        public Symbol Symbol
        {
            get
            {
                return this.symbol;
            }
            private set
            {
                this.symbol = value;
            }
        }
        public string Comment
        {
            get
            {
                return this.comment;
            }
            private set
            {
                this.comment = value;
            }
        }
        /// <summary>
        /// Stores the arguments as given, without any check for null.
        /// </summary>
        public WatchListTableItemInfoProvider(Symbol symbol, string comment)
        {
            this.Symbol = symbol;
            this.Comment = comment;
        }
    }
}
