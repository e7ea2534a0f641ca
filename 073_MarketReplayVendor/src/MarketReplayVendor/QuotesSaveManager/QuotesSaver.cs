/*
 * Buffers one symbol's quotes in a concurrent queue and writes them to history storage in batches
 * on a long-running background task. AddQuote wakes that task through a shared event once the
 * backlog grows large. The task then drains the queue, converts quotes through the subclass hooks
 * and saves one interval per batch. Nothing is saved until StartSaveTask runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Utils;

namespace MarketReplayVendor.QuotesSaveManager;
abstract class QuotesSaver<T> : IQuotesSaveManagerGetHistory where T : MessageQuote
{
    protected string symbol;
    /// <summary>
    /// Starts at default(DateTime), so the first saved interval begins at DateTime.MinValue.
    /// </summary>
    DateTime lastSavedTime;

    readonly ConcurrentQueue<T> quotes;
    readonly HistoryStorage storage;
    readonly ManualResetEventSlim saveSignal;

    public QuotesSaver(string symbolName, HistoryStorage storage)
    {
        quotes = new ConcurrentQueue<T>();
        saveSignal = new ManualResetEventSlim();
        symbol = symbolName;
        this.storage = storage;
    }

    public void AddQuote(T quote)
    {
        quotes.Enqueue(quote);
        // The 10001st queued quote is the first to wake the saver; smaller backlogs stay queued.
        if (quotes.Count > 10000) saveSignal.Set();
    }

    public void StartSaveTask(CancellationToken token)
        => Task.Factory.StartNew(() =>
        {
            #region body
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // On cancellation this throws OperationCanceledException, which the catch logs
                    // before the loop exits.
                    saveSignal.Wait(token);

                    if (token.IsCancellationRequested) break;

                    var lastTime = default(DateTime);

                    var list = new List<IHistoryItem>();
                    while (quotes.TryDequeue(out var quote))
                    {
                        // Cancelling mid-drain ends the task before this batch is saved.
                        if (token.IsCancellationRequested) return;

                        list.Add(ToHistoryItem(quote));
                        // Ends one tick past the latest quote, e.g. 10:00:00.0000000 becomes
                        // 10:00:00.0000001, so the next batch starts after it.
                        lastTime = quote.Time.AddTicks(1);
                    }

                    if (token.IsCancellationRequested) break;

                    storage.Save(new HistoryInterval()
                    {
                        Description = CreateDescription(),
                        History = list.ToArray(),
                        Interval = new Interval<DateTime>(lastSavedTime, lastTime)
                    }, true);

                    lastSavedTime = lastTime;

                    // Resetting makes the next Wait block until AddQuote signals again.
                    saveSignal.Reset();
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }
            #endregion
        }
        , token
        , TaskCreationOptions.LongRunning
        , TaskScheduler.Default);

    public HistoryInterval GetNotSavedQuotesAsHistory(DateTime from, DateTime to)
    {
        // Filters on from inclusive and to exclusive; only History is filled.
        return new HistoryInterval()
        {
            History = quotes
                    .Where(q => q.Time >= from)
                    .Where(q => q.Time < to)
                    .Select(q => ToHistoryItem(q))
                    .ToList()
        };
    }

    protected abstract HistoryDescription CreateDescription();
    protected abstract IHistoryItem ToHistoryItem(T quote);
}
