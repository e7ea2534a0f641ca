/*
 * Replays one bar as a walk of Last quotes: the open, then each price level across the bar one
 * step apart, then the close. The bar volume is split evenly across all of them. The walk runs
 * down from the high or up from the low, chosen by the configured direction or, for Auto, by the
 * bar's close versus open.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

internal sealed class QuotesHolderCreatorLastFromBarLastEveryPriceInside : QuotesHolderCreatorBase
{
	private readonly EmulatorBasedHelper.EveryPriceInsideBarDirection direction;

	private readonly int tickSizeStep;

	public QuotesHolderCreatorLastFromBarLastEveryPriceInside(MessageSymbol messageSymbol, EmulatorBasedHelper.EveryPriceInsideBarDirection everyPriceInsideBarDirection, int tickSizeStep)
		: base(messageSymbol)
	{
		direction = everyPriceInsideBarDirection;
		this.tickSizeStep = tickSizeStep;
	}

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (!(quoteGeneratorCacheItem[0] is HistoryItemBar historyItemBar))
		{
			return System.Array.Empty<QuotesHolder>();
		}
		List<QuotesHolder> result = new List<QuotesHolder>();
		// Auto becomes Increase only when close is strictly above open, so a flat bar walks down
		// like a falling one.
		EmulatorBasedHelper.EveryPriceInsideBarDirection newDirection = ((direction != EmulatorBasedHelper.EveryPriceInsideBarDirection.Auto) ? direction : ((!(historyItemBar.Close > historyItemBar.Open)) ? EmulatorBasedHelper.EveryPriceInsideBarDirection.Decrease : EmulatorBasedHelper.EveryPriceInsideBarDirection.Increase));
		// The step is the first tick-size entry times tickSizeStep; First throws if the symbol has
		// no tick entries.
		double divider = messageSymbol.VariableTickList.First().TickSize;
		int lenght = PriceLevelsCount(historyItemBar, divider, tickSizeStep);
		// The extra two shares cover the open and close quotes, so the pieces sum to the bar
		// volume: volume 100 with 3 levels gives 20 each.
		double splitedVolume = historyItemBar.Volume / (double)(lenght + 2);
		result.Add(new QuotesHolder
		{
			Last = new Last(messageSymbol.Id, historyItemBar.Open, splitedVolume, historyItemBar.TimeLeft)
		});
		switch (newDirection)
		{
		case EmulatorBasedHelper.EveryPriceInsideBarDirection.Decrease:
		{
			// Example: high 10.0, tick 0.25, step 2 and three levels give 10.0, 9.5 and 9.0. Each
			// level is one tick later than the last, so the order is kept and the close lands
			// after all of them.
			for (int j = 0; j < lenght; j++)
			{
				result.Add(new QuotesHolder
				{
					Last = new Last(messageSymbol.Id, historyItemBar.High - (double)j * divider * (double)tickSizeStep, splitedVolume, historyItemBar.TimeLeft.AddTicks(j + 1))
				});
			}
			break;
		}
		case EmulatorBasedHelper.EveryPriceInsideBarDirection.Increase:
		{
			for (int i = 0; i < lenght; i++)
			{
				result.Add(new QuotesHolder
				{
					Last = new Last(messageSymbol.Id, historyItemBar.Low + (double)i * divider * (double)tickSizeStep, splitedVolume, historyItemBar.TimeLeft.AddTicks(i + 1))
				});
			}
			break;
		}
		}
		result.Add(new QuotesHolder
		{
			Last = new Last(messageSymbol.Id, historyItemBar.Close, splitedVolume, historyItemBar.TimeLeft.AddTicks(lenght + 1))
		});
		return result;
	}
}
