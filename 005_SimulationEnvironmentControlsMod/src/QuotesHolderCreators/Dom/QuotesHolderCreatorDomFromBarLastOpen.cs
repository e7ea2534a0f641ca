/*
 * Builds one order-book snapshot from the first history item, centred on the bar's open price. It
 * has a single bid and a single ask at whole-tick offsets, each sized from the full bar volume
 * through CorrectSize.
 */
using System.Collections.Generic;
using System.Linq;

using EmulatorBasedHelper;

using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom
{
	internal sealed class QuotesHolderCreatorDomFromBarLastOpen : QuotesHolderCreatorDomBase
	{
		private readonly int _askOffset;
		private readonly int _bidOffset;
		public QuotesHolderCreatorDomFromBarLastOpen(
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
			// Only element 0 matters. A non-bar item returns an empty sequence, and an empty array
			// throws on the index.
			if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
			{
				return [];
			}
			var size = CorrectSize(bar.Volume);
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
								// Tick size is the first VariableTickList entry, and First throws
								// if that list is empty. Open 20, tick 0.05 and ask offset 2 give
								// an ask of 20.10.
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
			];
		}
	}
}
