// Stand-in for the trading platform's API: a live snapshot of the order book.
using System;
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public partial class DOMQuote : MessageQuote
    {
        public DOMQuote(string symbolId, DateTime time)
            : base(symbolId, time)
        {
        }

        public List<Level2Quote> Bids { get; set; } = new List<Level2Quote>();

        public List<Level2Quote> Asks { get; set; } = new List<Level2Quote>();
    }
}
