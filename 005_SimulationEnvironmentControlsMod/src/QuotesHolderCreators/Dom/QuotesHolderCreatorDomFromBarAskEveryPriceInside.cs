/*
 * Turns one history bar into a series of one-level DOM snapshots that walk every price inside the
 * bar. The series starts at the open, steps through each level down from the high or up from the
 * low, and ends at the close. Each snapshot quotes the ask at the walked price and the bid
 * bidOffset ticks below it, with equal sizes on both sides. Timestamps rise by one tick per
 * snapshot, so the order holds.
 */
using System.Collections.Generic;
using System.Linq;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarAskEveryPriceInside(
	MessageSymbol messageSymbol,
	bool useCustomDomSize,
	double customDomSize,
	int bidOffset,
	EveryPriceInsideBarDirection everyPriceInsideBarDirection,
	int tickSizeStep)
	: QuotesHolderCreatorDomBase(messageSymbol, useCustomDomSize, customDomSize)
{
	private readonly int bidOffset = bidOffset;
	private readonly EveryPriceInsideBarDirection direction = everyPriceInsideBarDirection;
	private readonly int tickSizeStep = tickSizeStep;

	public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
	{
		if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar1m)
			return [];

		var result = new List<QuotesHolder>();

		// OhlcOrder resolves to Up for a rising bar and to Down otherwise, so a bar with Close
		// equal to Open walks down.
		var realDirection = direction == EveryPriceInsideBarDirection.OhlcOrder
			? bar1m.Close > bar1m.Open ? EveryPriceInsideBarDirection.Up : EveryPriceInsideBarDirection.Down
			: direction;

		// The first tick-list entry sets both the level spacing and the bid offset; First throws
		// if the list is empty.
		var tickSize = messageSymbol.VariableTickList.First().TickSize;
		// Example: High 101.0, Low 100.0, tick size 0.25 and step 2 give 3 levels at 100.0, 100.5
		// and 101.0.
		var pricePoints = PriceLevelsCount(bar1m, tickSize, this.tickSizeStep);
		// Volume is divided over the levels plus the open and close snapshots before CorrectSize,
		// so with 3 levels each snapshot gets a fifth. That one size is reused on every snapshot
		// and on both sides.
		var size = CorrectSize(bar1m.Volume / (pricePoints + 2));

		result.Add(new QuotesHolder
		{
			Dom = new DomWrapper
			{
				SymbolId = messageSymbol.Id,
				QuoteTime = bar1m.TimeLeft,
				Bids = [
					new PriceLevelItem
					{
						Id = "0",
						Price = bar1m.Open - bidOffset * tickSize,
						Size = size
					}
				],
				Asks = [
					new PriceLevelItem
					{
						Id = "0",
						Price = bar1m.Open,
						Size = size
					}
				],
			}
		});

		switch (realDirection)
		{
			
			case EveryPriceInsideBarDirection.Down:
				for (var i = 0; i < pricePoints; i++)
				{
					// Down starts at the high when i is 0, and each pass moves one step of
					// tickSizeStep ticks lower, ending at the lowest level.
					var price = bar1m.High - i * tickSize * this.tickSizeStep;
					result.Add(new QuotesHolder
					{
						Dom = new DomWrapper
						{
							SymbolId = messageSymbol.Id,
							QuoteTime = bar1m.TimeLeft.AddTicks(i + 1),
							Bids = [
								new PriceLevelItem
								{
									Id = "0",
									Price = price - bidOffset * tickSize,
									Size = size
								}
							],
							Asks = [
								new PriceLevelItem
								{
									Id = "0",
									Price = price,
									Size = size
								}
							],
						}
					});
				}

				break;
			case EveryPriceInsideBarDirection.Up:
				for (var i = 0; i < pricePoints; i++)
				{
					// Up mirrors Down, starting at the low and rising one step per pass.
					var price = bar1m.Low + i * tickSize * this.tickSizeStep;
					result.Add(new QuotesHolder
					{
						Dom = new DomWrapper
						{
							SymbolId = messageSymbol.Id,
							QuoteTime = bar1m.TimeLeft.AddTicks(i + 1),
							Bids = [
								new PriceLevelItem
								{
									Id = "0",
									Price = price - bidOffset * tickSize,
									Size = size
								}
							],
							Asks = [
								new PriceLevelItem
								{
									Id = "0",
									Price = price,
									Size = size
								}
							],
						}
					});
				}
				break;
		}

		result.Add(new QuotesHolder
		{
			Dom = new DomWrapper
			{
				SymbolId = messageSymbol.Id,
				QuoteTime = bar1m.TimeLeft.AddTicks(pricePoints + 1),
				Bids = [
					new PriceLevelItem
					{
						Id = "0",
						Price = bar1m.Close - bidOffset * tickSize,
						Size = size
					}
				],
				Asks = [
					new PriceLevelItem
					{
						Id = "0",
						Price = bar1m.Close,
						Size = size
					}
				],
			}
		});

		return result;
	}
}
