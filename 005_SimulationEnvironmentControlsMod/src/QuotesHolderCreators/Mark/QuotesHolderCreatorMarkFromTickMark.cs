/*
 * Re-keys a history mark tick to the configured symbol as one Mark quote with the same time, price
 * and volume. Other item types yield nothing.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Mark;

internal sealed class QuotesHolderCreatorMarkFromTickMark(
	MessageSymbol messageSymbol) : QuotesHolderCreatorBase(messageSymbol)
{
	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemMark mark)
			return [];
		
		return
		[
			new QuotesHolder
			{
				// The qualified name is needed because the enclosing Mark namespace would
				// otherwise hide the type.
				Mark = new TradingPlatform.BusinessLayer.Mark(
					messageSymbol.Id,
					mark.TimeLeft, 
					mark.Price, 
					mark.Volume)
			}
		];
	}
}
