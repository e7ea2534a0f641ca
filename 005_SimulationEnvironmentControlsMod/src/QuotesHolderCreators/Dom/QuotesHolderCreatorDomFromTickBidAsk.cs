/*
 * Turns a tick history item that carries bid and ask into a single-level depth of market for the
 * replayed symbol. Only the first entry of the item array is read. Bid price and size become the
 * one bid level, and ask price and size become the one ask level. Both sizes go through the base
 * class's CorrectSize.
 */
namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom
{
    using System;
    using System.Collections.Generic;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;

    internal sealed class QuotesHolderCreatorDomFromTickBidAsk : QuotesHolderCreatorDomBase
    {
        #region Constructors

        public QuotesHolderCreatorDomFromTickBidAsk(MessageSymbol messageSymbol, bool useCustomDomSize,
            double customDomSize)
            : base(messageSymbol, useCustomDomSize, customDomSize)
        {
        }

        #endregion

        #region Methods

        public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
        {
            // Any other first item, such as a trade or a bar, yields an empty sequence, so nothing
            // is queued for that step.
            if (quoteGeneratorCacheItem[0] is not HistoryItemTick tick)
            {
                return Array.Empty<QuotesHolder>();
            }

            // The result always has exactly one holder, with level id "0" on each side and the
            // tick's TimeLeft as its quote time.
            return new[]
            {
                new QuotesHolder
                {
                    Dom = new DomWrapper
                    {
                        SymbolId = this.messageSymbol.Id,
                        QuoteTime = tick.TimeLeft,
                        Bids = new List<PriceLevelItem>
                        {
                            new PriceLevelItem {Id = "0", Price = tick.Bid, Size = this.CorrectSize(tick.BidSize)}
                        },
                        Asks = new List<PriceLevelItem>
                        {
                            new PriceLevelItem {Id = "0", Price = tick.Ask, Size = this.CorrectSize(tick.AskSize)}
                        },
                    },
                }
            };
        }

        #endregion
    }
}
