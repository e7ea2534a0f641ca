using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using TradingPlatform.BusinessLayer;

namespace EmulatorBasedHelper
{
    /// <summary>
    /// A whole order book of one symbol at one moment, as the emulator generates and replays it.
    /// Level 0 of each side is the best price.
    /// </summary>
    [ProtoContract]
    public sealed class DomWrapper
    {
        [ProtoMember(1)]
        public string SymbolId { get; set; }

        [ProtoMember(2)]
        public DateTime QuoteTime { get; set; }

        [ProtoMember(3)]
        public List<PriceLevelItem> Bids { get; set; } = new List<PriceLevelItem>();

        [ProtoMember(4)]
        public List<PriceLevelItem> Asks { get; set; } = new List<PriceLevelItem>();

        /// <summary>
        /// The best bid and ask of the book as a level 1 quote; a missing side gives NaN price and size.
        /// </summary>
        public Quote GetGeneratedQuotesLevel1()
        {
            var bid = this.Bids?.OrderByDescending(b => b.Price).FirstOrDefault();
            var ask = this.Asks?.OrderBy(a => a.Price).FirstOrDefault();
            return new Quote(this.SymbolId, bid?.Price ?? double.NaN, bid?.Size ?? double.NaN, ask?.Price ?? double.NaN, ask?.Size ?? double.NaN, this.QuoteTime);
        }

        /// <summary>
        /// The book as the platform's order book message.
        /// </summary>
        public DOMQuote ToDomQuote()
        {
            var dom = new DOMQuote(this.SymbolId, this.QuoteTime);
            dom.Bids.AddRange(this.Bids.Select(b => new Level2Quote(QuotePriceType.Bid, this.SymbolId, b.Id, b.Price, b.Size, this.QuoteTime)));
            dom.Asks.AddRange(this.Asks.Select(a => new Level2Quote(QuotePriceType.Ask, this.SymbolId, a.Id, a.Price, a.Size, this.QuoteTime)));
            return dom;
        }
    }
}
