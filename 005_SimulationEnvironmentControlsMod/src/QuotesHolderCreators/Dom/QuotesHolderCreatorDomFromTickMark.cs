/*
 * Builds a single-level depth of market from a mark-price history item. Only the first entry of
 * the item array is read. The mark price is moved down by bidOffset ticks for the bid and up by
 * askOffset ticks for the ask, and both sides carry the item's volume after CorrectSize.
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

    internal sealed class QuotesHolderCreatorDomFromTickMark : QuotesHolderCreatorDomBase
    {
        /// <summary>
        /// Offsets are counted in ticks of the first VariableTickList entry, not in price units.
        /// </summary>
        private readonly int askOffset;

        private readonly int bidOffset;

        public QuotesHolderCreatorDomFromTickMark(MessageSymbol messageSymbol, bool useCustomDomSize,
            double customDomSize,
            int askOffset, int bidOffset)
            : base(messageSymbol, useCustomDomSize, customDomSize)
        {
            this.askOffset = askOffset;
            this.bidOffset = bidOffset;
        }

        #region Methods

        public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
        {
            // Items that are not mark items produce nothing for this step.
            if (quoteGeneratorCacheItem[0] is not HistoryItemMark tick)
            {
                return Array.Empty<QuotesHolder>();
            }

            // The same corrected size is used for the bid and the ask.
            var size = this.CorrectSize(tick.Volume);

            return new[]
            {
                new QuotesHolder
                {
                    // For example, mark price 50.0, tick size 0.01, bidOffset 3 and askOffset 5
                    // give a bid of 49.97 and an ask of 50.05.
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
