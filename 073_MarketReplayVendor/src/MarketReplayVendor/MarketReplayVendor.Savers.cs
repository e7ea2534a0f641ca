using System.Collections.Concurrent;
using MarketReplayVendor.QuotesSaveManager;

namespace MarketReplayVendor;

/// <summary>
/// The part of the vendor that the repo lacked: the save managers of the played quotes, per symbol id
/// (bid/ask, last and mark).
/// </summary>
public sealed partial class MarketReplayVendor
{
	private readonly ConcurrentDictionary<string, TickQuotesSaver> tickQuotesSavers;

	private readonly ConcurrentDictionary<string, LastQuotesSaver> lastQuotesSavers;

	private readonly ConcurrentDictionary<string, MarkQuotesSaver> markQuotesSavers;
}
