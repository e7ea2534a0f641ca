// Stand-in for the trading platform's API: a processor that turns source history and live quotes into the items of its aggregation.
using System;
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryProcessor : IDisposable
    {
        event HistoryEventHandler NewHistoryItem;

        event HistoryEventHandler HistoryItemUpdated;

        SubscribeQuoteType? GetSubscribeQuoteType { get; }

        void Initialize(HistoryRequestParameters historyRequestParameters);

        IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder);

        void ProcessQuote(MessageQuote messageQuote);

        void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters);

        string GetTimeToNextBar();
    }
}
