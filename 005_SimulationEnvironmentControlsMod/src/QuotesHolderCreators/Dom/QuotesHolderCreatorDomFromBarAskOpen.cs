/*
 * Builds one DOM snapshot at the bar's start time from its open price. The ask sits at the open
 * and a single bid sits bidOffset ticks below it. Both sides carry the same corrected size.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarAskOpen(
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
		
		// Tick count replaces volume when volume is NaN. The whole amount goes into the single
		// snapshot, and CorrectSize then clamps it or swaps in the custom size.
		var size = CorrectSize(double.IsNaN(bar.Volume) ? bar.Ticks : bar.Volume);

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
							// Example: open 100.50, bidOffset 2 and tick size 0.25 give a bid of
							// 100.00.
							Id = "0",
							Price = bar.Open - bidOffset * messageSymbol.VariableTickList.First().TickSize,
							Size = size
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Open,
							Size = size
						}
					],
				}
			}
		];
	}
}
