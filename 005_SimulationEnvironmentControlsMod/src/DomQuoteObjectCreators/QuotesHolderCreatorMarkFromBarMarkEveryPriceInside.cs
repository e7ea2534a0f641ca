/*
 * Turns one history bar into a sequence of Mark quotes that walks every price level inside the
 * bar. The sequence is the open, then each level stepping down from the high or up from the low,
 * then the close. Timestamps are one tick apart, so the quotes keep that order.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorMarkFromBarMarkEveryPriceInside(
	MessageSymbol messageSymbol, 
	EveryPriceInsideBarDirection everyPriceInsideBarDirection,
	int tickSizeStep) : QuotesHolderCreatorBase(messageSymbol)
{
	private readonly EveryPriceInsideBarDirection direction = everyPriceInsideBarDirection;
	private readonly int tickSizeStep = tickSizeStep;

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar1m)
			return [];

		var result = new List<QuotesHolder>();

		// OhlcOrder resolves to Up for a rising bar and to Down otherwise, so a bar whose Close
		// equals its Open walks down.
		var realDirection = direction == EveryPriceInsideBarDirection.OhlcOrder
			? bar1m.Close > bar1m.Open ? EveryPriceInsideBarDirection.Up : EveryPriceInsideBarDirection.Down
			: direction;

		var tickSize = messageSymbol.VariableTickList.First().TickSize;
		// Example: High 101.0, Low 100.0, tick size 0.25 and step 2 give 3 levels: 100.0, 100.5
		// and 101.0.
		var pricePoints = PriceLevelsCount(bar1m, tickSize, this.tickSizeStep);
		// Volume is split evenly over the levels plus the open and close marks; e.g. volume 50
		// over 3 levels gives 50 / 5 = 10 per mark.
		var volumePart = bar1m.Volume / (pricePoints + 2);
		
		result.Add(new QuotesHolder
		{
			Mark = new Mark(
				messageSymbol.Id,
				bar1m.TimeLeft, 
				bar1m.Open, 
				volumePart)
		});

		switch (realDirection)
		{
			case EveryPriceInsideBarDirection.Down:
				for (var i = 0; i < pricePoints; i++)
				{
					result.Add(new QuotesHolder
					{
						Mark = new Mark(
							messageSymbol.Id,
							bar1m.TimeLeft.AddTicks(i + 1),
							bar1m.High - i * tickSize * this.tickSizeStep,
							volumePart)
					});
				}

				break;
			case EveryPriceInsideBarDirection.Up:
				for (var i = 0; i < pricePoints; i++)
				{
					result.Add(new QuotesHolder
					{
						Mark = new Mark(
							messageSymbol.Id,
							bar1m.TimeLeft.AddTicks(i + 1),
							bar1m.Low + i * tickSize * this.tickSizeStep,
							volumePart)
					});
				}

				break;
		}

		// The close takes the tick right after the last level, so timestamps stay strictly
		// increasing.
		result.Add(new QuotesHolder
		{
			Mark = new Mark(
				messageSymbol.Id,
				bar1m.TimeLeft.AddTicks(pricePoints + 1),
				bar1m.Close, 
				volumePart)
		});

		return result;
	}
}
