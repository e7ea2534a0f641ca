// Stand-in for the trading platform's API: a snapshot of a symbol's order book.
using TradingPlatform.BusinessLayer.Integration;
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public class DOMQuote : Message
    {
        public DOMQuote(string symbolId, DateTime time)
        {
            this.SymbolId = symbolId;
            this.Time = time;
        }

        public string SymbolId { get; }
        public DateTime Time { get; }
        public List<Level2Quote> Asks { get; } = new List<Level2Quote>();
        public List<Level2Quote> Bids { get; } = new List<Level2Quote>();
    }
}
