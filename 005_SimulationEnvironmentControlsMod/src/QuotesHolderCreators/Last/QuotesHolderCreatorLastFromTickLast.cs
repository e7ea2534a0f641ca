/*
 * Re-keys a history trade tick to the configured symbol as one Last quote. The quote keeps the
 * tick's price, volume, time, aggressor flag, buyer and seller. Any other item yields nothing.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Last;

internal sealed class QuotesHolderCreatorLastFromTickLast(
	MessageSymbol messageSymbol) : QuotesHolderCreatorBase(messageSymbol)
{
	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemLast last)
			return [];

		return
		[
			new QuotesHolder
			{
				// The full name is needed because inside this namespace the simple name Last
				// resolves to the namespace, not to the type.
				Last = new TradingPlatform.BusinessLayer.Last(
					messageSymbol.Id,
					last.Price,
					last.Volume,
					last.TimeLeft)
					{
						AggressorFlag = last.AggressorFlag,
						Buyer = last.Buyer,
						Seller = last.Seller,						
					}
			}
		];
	}
}
