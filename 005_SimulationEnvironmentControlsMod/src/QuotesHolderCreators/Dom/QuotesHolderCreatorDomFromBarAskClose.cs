/*
 * Builds one DOM snapshot from a bar's close. The ask sits at the close and a single bid sits
 * bidOffset ticks below it. Both sides carry the same corrected size.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarAskClose(
	MessageSymbol messageSymbol,
	bool useCustomDomSize,
	double customDomSize,
	int bidOffset)
	: QuotesHolderCreatorDomBase(messageSymbol, useCustomDomSize, customDomSize)
{
	private readonly int bidOffset = bidOffset;

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
			return [];
		
		// Tick count stands in when the bar's volume is NaN. CorrectSize then either applies the
		// custom size or applies the lot limits.
		var size = CorrectSize(double.IsNaN(bar.Volume) ? bar.Ticks : bar.Volume);

		return
		[
			new QuotesHolder
			{
				// The bid offset uses the first tick-list entry; e.g. close 100.50, bidOffset 2
				// and tick size 0.25 give a bid of 100.00 against an ask of 100.50.
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft,
					Bids = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Close - bidOffset * messageSymbol.VariableTickList.First().TickSize,
							Size = size
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Close,
							Size = size
						}
					],
				}
			}
		];
	}
}
