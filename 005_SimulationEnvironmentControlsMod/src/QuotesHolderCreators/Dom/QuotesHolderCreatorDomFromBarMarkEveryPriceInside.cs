/*
 * Spreads one history bar over a chain of order-book snapshots running from the open through a
 * series of intermediate mids to the close. Each snapshot holds one bid and one ask offset from
 * its price by whole ticks. The intermediate mids step tickSizeStep ticks at a time, either upward
 * from Low or downward from High. Every snapshot gets an equal share of the volume, and their
 * times increase by one DateTime tick each from the bar's TimeLeft.
 */
using System.Collections.Generic;
using System.Linq;

using EmulatorBasedHelper;

using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom
{
	internal sealed class QuotesHolderCreatorDomFromBarMarkEveryPriceInside : QuotesHolderCreatorDomBase
	{
		private readonly int _askOffset;
		private readonly int _bidOffset;
		private readonly EveryPriceInsideBarDirection direction;
		private readonly int tickSizeStep;

		public QuotesHolderCreatorDomFromBarMarkEveryPriceInside(
			MessageSymbol messageSymbol,
			bool useCustomDomSize,
			double customDomSize,
			int askOffset,
			int bidOffset,
			EveryPriceInsideBarDirection everyPriceInsideBarDirection,
			int tickSizeStep)
			: base(
				messageSymbol,
				useCustomDomSize,
				customDomSize)
		{
			(_askOffset, _bidOffset) = (askOffset, bidOffset);
			direction = everyPriceInsideBarDirection;
			this.tickSizeStep = tickSizeStep;
		}

		public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
		{
			if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
			{
				return [];
			}
			var result = new List<QuotesHolder>();
			// A bar closing above its open resolves Auto to Bycicle; an equal or lower close
			// resolves it to Timing. Non-Auto settings pass through unchanged.
			var inDirection = direction == EveryPriceInsideBarDirection.Auto ?
				bar.Close > bar.Open ?
					EveryPriceInsideBarDirection.Bycicle :
					EveryPriceInsideBarDirection.Timing :
				direction;
			var tickSize = messageSymbol.VariableTickList.First().TickSize;
			// The same steps value sizes the loop and divides the volume across steps + 2
			// snapshots. With volume 300 and 1 step, each gets 100 before CorrectSize.
			var steps = PriceLevelsCount(bar, tickSize, this.tickSizeStep);
			var size = CorrectSize(bar.Volume / (steps + 2));
			result.Add(new()
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft,
					Bids =
					[
						new()
						{
							Id = "0",
							Price = bar.Open - _bidOffset * tickSize,
							Size = size,
						},
					],
					Asks =
					[
						new()
						{
							Id = "0",
							Price = bar.Open + _askOffset * tickSize,
							Size = size,
						},
					],
				},
			});
			// Direction values outside Timing and Bycicle add nothing here, so the result then
			// holds just two snapshots.
			switch (inDirection)
			{
				case EveryPriceInsideBarDirection.Timing:
					for (var i = 0; i < steps; i++)
					{
						// Descends from High. With High 10, tick 0.1 and tickSizeStep 3, the mids
						// are 10, 9.7, 9.4 and so on, at TimeLeft plus i + 1 ticks.
						var mid = bar.High - i * tickSize * this.tickSizeStep;
						result.Add(new()
						{
							Dom = new DomWrapper
							{
								SymbolId = messageSymbol.Id,
								QuoteTime = bar.TimeLeft.AddTicks(i + 1),
								Bids =
								[
									new()
									{
										Id = "0",
										Price = mid - _bidOffset * tickSize,
										Size = size,
									},
								],
								Asks =
								[
									new()
									{
										Id = "0",
										Price = mid + _askOffset * tickSize,
										Size = size,
									},
								],
							},
						});
					}
					break;

				case EveryPriceInsideBarDirection.Bycicle:
					for (var i = 0; i < steps; i++)
					{
						// Ascends from Low by tick * tickSizeStep per step. With Low 5, tick 0.25
						// and step 2, the mids are 5, 5.5, 6 and so on, and their count comes only
						// from steps.
						var mid = bar.Low + i * tickSize * this.tickSizeStep;
						result.Add(new()
						{
							Dom = new DomWrapper
							{
								SymbolId = messageSymbol.Id,
								QuoteTime = bar.TimeLeft.AddTicks(i + 1),
								Bids =
								[
									new()
									{
										Id = "0",
										Price = mid - _bidOffset * tickSize,
										Size = size,
									},
								],
								Asks =
								[
									new()
									{
										Id = "0",
										Price = mid + _askOffset * tickSize,
										Size = size,
									},
								],
							},
						});
					}
					break;
			}
			// The close snapshot takes time steps + 1 ticks past TimeLeft, the slot right after
			// the last loop snapshot, which keeps it at the end of the sequence.
			result.Add(new()
			{
				Dom = new DomWrapper
				{
					SymbolId = messageSymbol.Id,
					QuoteTime = bar.TimeLeft.AddTicks(steps + 1),
					Bids =
					[
						new()
						{
							Id = "0",
							Price = bar.Close - _bidOffset * tickSize,
							Size = size,
						},
					],
					Asks =
					[
						new()
						{
							Id = "0",
							Price = bar.Close + _askOffset * tickSize,
							Size = size,
						},
					],
				},
			});
			return result;
		}
	}
}
