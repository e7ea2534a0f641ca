using System.Collections.Generic;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorMarkFromBarMarkOhlc(
	MessageSymbol messageSymbol) : QuotesHolderCreatorBase(messageSymbol)
{
	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar1m)
			return [];

		// Each of the four quotes carries a quarter of the bar volume, so together they add up to
		// the whole bar.
		var volumePart = bar1m.Volume * 0.25;

		//We need to correct lags of Mark quotehandlers here. History bars (prices) probably will be used by different symbols,
		//so GeneralQuoteGenerator here generates plain quotes in right order and Mark handlers get them with lags and return 
		//it as if it were closelly simulation.
		return [
			new QuotesHolder
			{
				// The +0..+3 tick offsets keep open, high, low and close in strict time order
				// within the bar's start time.
				Mark = new Mark(
					messageSymbol.Id,
					bar1m.TimeLeft, 
					bar1m.Open, 
					volumePart)
			},
			new QuotesHolder
			{
				Mark = new Mark(
					messageSymbol.Id,
					bar1m.TimeLeft.AddTicks(1), 
					bar1m.High, 
					volumePart)
			},
			new QuotesHolder
			{
				Mark = new Mark(
					messageSymbol.Id,
					bar1m.TimeLeft.AddTicks(2), 
					bar1m.Low, 
					volumePart)
			},
			new QuotesHolder
			{
				Mark = new Mark(
					messageSymbol.Id,
					bar1m.TimeLeft.AddTicks(3), 
					bar1m.Close, 
					volumePart)
			}
		];
	}
}
