/*
 * Turns a bar in the first cached item into a single Mark quote carrying the bar's close price and
 * volume at its left time. Anything else yields nothing.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorMarkFromBarMarkClose : QuotesHolderCreatorBase
{
	public QuotesHolderCreatorMarkFromBarMarkClose(MessageSymbol messageSymbol)
		: base(messageSymbol)
	{
	}

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (!(quoteGeneratorCacheItem[0] is HistoryItemBar historyItemBar))
		{
			return System.Array.Empty<QuotesHolder>();
		}
		return new QuotesHolder[1]
		{
			new QuotesHolder
			{
				// The Mark constructor takes the time before the price and volume, unlike Last.
				Mark = new Mark(messageSymbol.Id, historyItemBar.TimeLeft, historyItemBar.Close, historyItemBar.Volume)
			}
		};
	}
}
