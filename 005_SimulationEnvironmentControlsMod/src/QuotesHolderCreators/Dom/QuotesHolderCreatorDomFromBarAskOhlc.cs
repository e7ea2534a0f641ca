/*
 * Turns one history bar into four one-level DOM snapshots at its open, high, low and close. They
 * are one tick apart, starting at the bar's start time. Each snapshot puts the ask at that price
 * and the bid bidOffset ticks below it.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarAskOhlc(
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
		
		// A quarter of the bar's volume goes to each of the four snapshots before CorrectSize; the
		// tick count is used instead when volume is NaN. E.g. volume 40 gives 10 per snapshot,
		// unless a custom size or the lot limits override it.
		var size = CorrectSize((double.IsNaN(bar.Volume) ? bar.Ticks : bar.Volume) * 0.25);

		// High is always sent before low, whatever the bar's direction.
		return
		[
			new QuotesHolder
			{
				// The bid offset uses the first tick-list entry; e.g. open 100.50, bidOffset 2 and
				// tick size 0.25 give a bid of 100.00 against an ask of 100.50.
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft,
					Bids = [
						new PriceLevelItem
						{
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
			},
			//We need to correct lags of DOM quotehandlers here. History bars (prices) probably will be used by different symbols,
			//so GeneralQuoteGenerator here generates plain quotes in right order and Dom handlers get them with lags and return 
			//it as if it were closelly simulation.
			new QuotesHolder
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft.AddTicks(1),
					Bids = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.High - bidOffset * messageSymbol.VariableTickList.First().TickSize,
							Size = size
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.High,
							Size = size
						}
					],
				}
			},
			new QuotesHolder
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft.AddTicks(2),
					Bids = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Low - bidOffset * messageSymbol.VariableTickList.First().TickSize,
							Size = size
						}
					],
					Asks = [
						new PriceLevelItem
						{
							Id = "0",
							Price = bar.Low,
							Size = size
						}
					],
				}
			},
			new QuotesHolder
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft.AddTicks(3),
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
