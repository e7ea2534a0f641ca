using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

/// <summary>
/// The base for all creators. Each one turns one cached set of history items into zero or more
/// quotes for its own symbol.
/// </summary>
internal abstract class QuotesHolderCreatorBase(MessageSymbol messageSymbol)
{
	protected readonly MessageSymbol messageSymbol = messageSymbol;

	/// <summary>
	/// Returns an empty sequence when the first item is not the kind the creator expects.
	/// </summary>
	public abstract IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem);

	/// <summary>
	/// The price levels of a bar from its low to its high, both included, every step ticks. They are
	/// counted in decimal, so a range of whole steps is not cut one level short by binary rounding.
	/// </summary>
	protected static int PriceLevelsCount(HistoryItemBar bar, double tickSize, int step)
		=> (int)(((decimal)bar.High - (decimal)bar.Low) / (decimal)tickSize / step) + 1;
}
