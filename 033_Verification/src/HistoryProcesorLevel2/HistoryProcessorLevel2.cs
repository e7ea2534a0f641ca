/*
 * Turns level-2 market quotes into history items for the platform's history pipeline. Initialize
 * accepts only the level-2 aggregation. ProcessQuote raises one new-item event for a single quote,
 * or one per price level of a depth-of-market snapshot. AggregateHistory returns the holder's
 * collected history unchanged.
 */
using System;
using TradingPlatform.BusinessLayer;
using System.Collections.Generic;
using Security;

namespace HistoryProcesorLevel2;

public sealed class HistoryProcessorLevel2 : HistoryProcessor
{
    public static HistoryAggregation GetInfo() => new HistoryAggregationLevel2();

    public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Level2;

    public override void Initialize(HistoryRequestParameters historyRequestParameters)
    {
        // The check runs before base.Initialize, so a wrong aggregation never reaches the base
        // setup; the message ends with the rejected aggregation's name.
        if (!(historyRequestParameters.Aggregation is HistoryAggregationLevel2)) throw new InvalidOperationException(StringResources.AggregationError() + historyRequestParameters.Aggregation.Name);

        base.Initialize(historyRequestParameters);
    }

    public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
    {
        if (historyHolder == null) throw new ArgumentNullException(StringResources.HistoryHolderName());
        if (historyHolder.History == null) throw new ArgumentNullException(StringResources.HistoryName());

        // No merging or bucketing happens here; the items come back as they were collected.
        return historyHolder.History;
    }

    public override void ProcessQuote(MessageQuote messageQuote)
    {
        if (messageQuote is Level2Quote quote)
        {
            OnNewHistoryItem(new HistoryEventArgs { HistoryItem = new HistoryItemLevel2(quote) });
        }
        else if (messageQuote is DOMQuote dom)
        {
            // Asks are raised before bids, and each level becomes its own item; a quote of any
            // other type raises nothing.
            foreach (Level2Quote ask in dom.Asks)
                OnNewHistoryItem(new HistoryEventArgs { HistoryItem = new HistoryItemLevel2(ask) });

            foreach (Level2Quote bid in dom.Bids)
                OnNewHistoryItem(new HistoryEventArgs { HistoryItem = new HistoryItemLevel2(bid) });
        }
    }
}
