/*
 * Turns one history bar into a single Mark for the configured symbol, at the bar's open time and
 * price and carrying the whole bar volume. An item that is not a bar yields nothing.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorMarkFromBarMarkOpen(
	MessageSymbol messageSymbol) : QuotesHolderCreatorBase(messageSymbol)
{
	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar1m)
			return [];

		return
		[
			new QuotesHolder
			{
				Mark = new Mark(
					messageSymbol.Id,
					bar1m.TimeLeft, 
					bar1m.Open, 
					bar1m.Volume)
			}
		];
	}
}
