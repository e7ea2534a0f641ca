/*
 * Lets callers read quotes not yet written to storage as history.
 */
using System;
using TradingPlatform.BusinessLayer.History.Storage;

namespace MarketReplayVendor.QuotesSaveManager;
public interface IQuotesSaveManagerGetHistory
{
    HistoryInterval GetNotSavedQuotesAsHistory(DateTime from, DateTime to);
}
