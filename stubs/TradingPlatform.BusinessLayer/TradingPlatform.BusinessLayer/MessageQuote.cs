// Stand-in for the trading platform's API: a live market-data message of one symbol, as a vendor sends it.
using System;
using TradingPlatform.BusinessLayer.Integration;
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class MessageQuote : Message
    {
        protected MessageQuote(string symbolId, DateTime time)
        {
            this.SymbolId = symbolId;
            this.Time = time;
        }

        public string SymbolId { get; set; }

        public DateTime Time { get; set; }
    }
}
