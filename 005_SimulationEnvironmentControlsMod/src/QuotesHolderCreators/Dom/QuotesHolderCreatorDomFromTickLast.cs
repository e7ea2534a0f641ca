/*
 * Builds a single-level depth of market from a trade history item. Only the first entry of the
 * item array is read. The trade price is shifted by whole tick counts to form the bid and ask, and
 * both sides get the same size, the trade volume after CorrectSize.
 */
namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;

    internal sealed class QuotesHolderCreatorDomFromTickLast : QuotesHolderCreatorDomBase
    {
        #region Fields

        /// <summary>
        /// Number of ticks added to the trade price for the ask; bidOffset is the number of ticks
        /// subtracted for the bid.
        /// </summary>
        private readonly int askOffset;

        private readonly int bidOffset;

        #endregion

        #region Constructors

        public QuotesHolderCreatorDomFromTickLast(MessageSymbol messageSymbol, bool useCustomDomSize,
            double customDomSize, int askOffset, int bidOffset) : base(messageSymbol, useCustomDomSize, customDomSize)
        {
            this.askOffset = askOffset;
            this.bidOffset = bidOffset;
        }

        #endregion

        #region Methods

        public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
        {
            // A first item of any other type yields an empty sequence.
            if (quoteGeneratorCacheItem[0] is not HistoryItemLast tick)
            {
                return Array.Empty<QuotesHolder>();
            }

            // One corrected volume is shared by both sides of the book.
            var size = this.CorrectSize(tick.Volume);

            return new[]
            {
                new QuotesHolder
                {
                    // The tick size is the first entry of the symbol's VariableTickList. For
                    // example, price 100.00, tick size 0.25, bidOffset 2 and askOffset 1 give a
                    // bid of 99.50 and an ask of 100.25. Offsets of zero put both sides at the
                    // trade price.
                    Dom = new DomWrapper
                    {
                        SymbolId = this.messageSymbol.Id,
                        QuoteTime = tick.TimeLeft,
                        Bids = new List<PriceLevelItem>
                        {
                            new PriceLevelItem {Id = "0", Price = tick.Price - (this.bidOffset * this.messageSymbol.VariableTickList.First().TickSize), Size = size}
                        },
                        Asks = new List<PriceLevelItem>
                        {
                            new PriceLevelItem {Id = "0", Price = tick.Price + (this.askOffset * this.messageSymbol.VariableTickList.First().TickSize), Size = size}
                        },
                    },
                }
            };
        }

        #endregion
    }
}
