using System.Collections.Generic;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarBidAskClose(
	MessageSymbol messageSymbol,
	bool useCustomDomSize,
	double customDomSize)
	: QuotesHolderCreatorDomBase(messageSymbol, useCustomDomSize, customDomSize)
{
	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
			return [];
		// The first item supplies the bid and the second supplies the ask. Both must be bars or
		// nothing is emitted.
		if (quoteGeneratorCacheItem[1] is not HistoryItemBar bar2)
			return [];

		return
		[
			new QuotesHolder
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft,
					Bids = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Close,
							Size = CorrectSize(double.IsNaN(bar.Volume) ? bar.Ticks : bar.Volume)
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar2.Close,
							Size = CorrectSize(double.IsNaN(bar2.Volume) ? bar2.Ticks : bar2.Volume)
						}
					],
				}
			}
		];
	}
}
