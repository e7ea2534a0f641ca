/*
 * Replays one bar as four Last quotes in the fixed order open, high, low, close, each with a
 * quarter of the bar volume. A non-bar first item yields none.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorLastFromBarLastOhlc : QuotesHolderCreatorBase
{
	public QuotesHolderCreatorLastFromBarLastOhlc(MessageSymbol messageSymbol)
		: base(messageSymbol)
	{
	}

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (!(quoteGeneratorCacheItem[0] is HistoryItemBar historyItemBar))
		{
			return System.Array.Empty<QuotesHolder>();
		}
		// A quarter each keeps the four trades summing to the bar volume, e.g. 100 becomes 25.
		double splitedVolume = historyItemBar.Volume * 0.25;
		return new QuotesHolder[4]
		{
			new QuotesHolder
			{
				// The times step by one tick from the bar's left time to hold this order, so high
				// always precedes low whatever the bar's direction.
				Last = new Last(messageSymbol.Id, historyItemBar.Open, splitedVolume, historyItemBar.TimeLeft)
			},
			new QuotesHolder
			{
				Last = new Last(messageSymbol.Id, historyItemBar.High, splitedVolume, historyItemBar.TimeLeft.AddTicks(1L))
			},
			new QuotesHolder
			{
				Last = new Last(messageSymbol.Id, historyItemBar.Low, splitedVolume, historyItemBar.TimeLeft.AddTicks(2L))
			},
			new QuotesHolder
			{
				Last = new Last(messageSymbol.Id, historyItemBar.Close, splitedVolume, historyItemBar.TimeLeft.AddTicks(3L))
			}
		};
	}
}
