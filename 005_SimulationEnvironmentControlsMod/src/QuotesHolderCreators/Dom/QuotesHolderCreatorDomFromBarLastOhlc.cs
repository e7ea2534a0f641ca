/*
 * Replays one history bar as four order-book snapshots in open, high, low, close order. Each is a
 * single bid/ask pair straddling that price by the configured tick offsets. The bar volume is
 * quartered before CorrectSize so the four snapshots share it; a volume of 400 gives 100 each
 * before correction. Snapshots are stamped at TimeLeft plus 0, 1, 2 and 3 DateTime ticks, so their
 * times are distinct and increasing.
 */
using System.Collections.Generic;
using System.Linq;

using EmulatorBasedHelper;

using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom
{
	internal sealed class QuotesHolderCreatorDomFromBarLastOhlc : QuotesHolderCreatorDomBase
	{
		private readonly int _askOffset;
		private readonly int _bidOffset;
		public QuotesHolderCreatorDomFromBarLastOhlc(
			MessageSymbol messageSymbol,
			bool useCustomDomSize,
			double customDomSize,
			int askOffset,
			int bidOffset)
			: base(
				messageSymbol,
				useCustomDomSize,
				customDomSize)
			=> (_askOffset, _bidOffset) = (askOffset, bidOffset);

		public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
		{
			// Only element 0 is inspected. Anything other than a HistoryItemBar produces no
			// snapshots, and an empty array throws on the index.
			if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
			{
				return [];
			}
			var size = CorrectSize(bar.Volume * 0.25);
			return [
				new()
				{
					Dom = new DomWrapper
					{
						SymbolId = messageSymbol.Id,
						QuoteTime = bar.TimeLeft,
						Bids =
						[
							new()
							{
								// Tick size comes from the first VariableTickList entry and is
								// looked up again for every price, and First throws on an empty
								// list. With Open 50, tick 0.01, bid offset 1 and ask offset 3,
								// the pair is 49.99 / 50.03.
								Id = "0",
								Price = bar.Open - _bidOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
						Asks =
						[
							new()
							{
								Id = "0",
								Price = bar.Open + _askOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
					},
				},
				new()
				{
					Dom = new DomWrapper
					{
						SymbolId = messageSymbol.Id,
						QuoteTime = bar.TimeLeft.AddTicks(1),
						Bids =
						[
							new()
							{
								// High is always emitted before Low, whatever the bar's direction,
								// so a falling bar still visits its high first.
								Id = "0",
								Price = bar.High - _bidOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
						Asks =
						[
							new()
							{
								Id = "0",
								Price = bar.High + _askOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
					},
				},
				new()
				{
					Dom = new DomWrapper
					{
						SymbolId = messageSymbol.Id,
						QuoteTime = bar.TimeLeft.AddTicks(2),
						Bids =
						[
							new()
							{
								Id = "0",
								Price = bar.Low - _bidOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
						Asks =
						[
							new()
							{
								Id = "0",
								Price = bar.Low + _askOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
					},
				},
				new()
				{
					Dom = new DomWrapper
					{
						SymbolId = messageSymbol.Id,
						QuoteTime = bar.TimeLeft.AddTicks(3),
						Bids =
						[
							new()
							{
								Id = "0",
								Price = bar.Close - _bidOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
						Asks =
						[
							new()
							{
								Id = "0",
								Price = bar.Close + _askOffset * messageSymbol.VariableTickList.First().TickSize,
								Size = size,
							},
						],
					},
				},
			];
		}
	}
}
