/*
 * Tracks live quote state for one contract: the contract, the current quote, best bid and ask, and
 * two order book flags. TryUpdateQuoteItem merges each price update into the stored quote and
 * returns that same object, so callers share one instance.
 */
using SyteNo.API.REST.Models;
using SyteNo.API.RTD.Models;
using System.Reflection;

namespace SyteNo.API.RTD;

[Obfuscation(Exclude = true)]
class IxtaRoRTDSubscriber
{
    public readonly IxtaRoContract Contract;
    public IxtaRoQuoteItem QuoteItem { get; set; }
    public bool IsOrderBookCreated { get; set; }
    public bool IsLevel2Supported { get; set; }
    public double BestAsk { get; set; }
    public double BestBid { get; set; }

    public IxtaRoRTDSubscriber(IxtaRoContract contract)
    {
        Contract = contract;
        QuoteItem = new IxtaRoQuoteItem();
    }

    /// <summary>
    /// Returns true on both branches, since quote is set to a non-null value either way. Example:
    /// with Ask 10 and Bid 9 stored, an update with ask null and bid 9.5 keeps Ask at 10, sets Bid
    /// to 9.5 and stores the new time.
    /// </summary>
    public bool TryUpdateQuoteItem(double? ask, double? bid, DateTime time, out IxtaRoQuoteItem quote)
    {
        quote = null;
        if (QuoteItem == null)
        {
            // Runs only after QuoteItem has been set to null. A missing price becomes 0, and both
            // sizes start at 0.
            var quoteItem = new IxtaRoQuoteItem
            {
                Ask = ask ?? 0,
                AskSize = 0,
                Bid = bid ?? 0,
                BidSize = 0,
                Time = time,
            };
            quote = quoteItem;
            QuoteItem = quoteItem;
        }
        else
        {
            // On an existing quote the prices that the update carries and its time are updated.
            QuoteItem.Time = time;
            if (ask.HasValue)
                QuoteItem.Ask = ask.Value;
            if (bid.HasValue)
                QuoteItem.Bid = bid.Value;
            quote = QuoteItem;
        }

        return quote != null;
    }
}
