/*
 * Builds one DOM snapshot from a pair of bars: the first bar gives the bid and the second gives
 * the ask. Each side is quoted at its own bar's close, with a size corrected separately from that
 * bar's volume, or from its tick count when the volume is NaN.
 */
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
		// The cache item must hold at least two entries, and nothing is produced unless both are
		// bars. The snapshot uses the bid bar's start time.
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bidBar)
			return [];
		if (quoteGeneratorCacheItem[1] is not HistoryItemBar askBar)
			return [];

		return
		[
			new QuotesHolder
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bidBar.TimeLeft,
					Bids = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bidBar.Close,
							Size = CorrectSize(double.IsNaN(bidBar.Volume) ? bidBar.Ticks : bidBar.Volume)
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = askBar.Close,
							Size = CorrectSize(double.IsNaN(askBar.Volume) ? askBar.Ticks : askBar.Volume)
						}
					],
				}
			}
		];
	}
}
