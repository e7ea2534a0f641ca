/*
 * Turns the first cached item, when it is a bar, into a single Last quote. The quote has the bar's
 * close price and the whole bar volume, stamped with the bar's left time. Any other item yields no
 * quotes.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorLastFromBarLastClose : QuotesHolderCreatorBase
{
	public QuotesHolderCreatorLastFromBarLastClose(MessageSymbol messageSymbol)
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
				Last = new Last(messageSymbol.Id, historyItemBar.Close, historyItemBar.Volume, historyItemBar.TimeLeft)
			}
		};
	}
}
