/*
 * A background task loads the symbol's history over the requested interval in chunks and, for each
 * chunk, requests every aggregation and merges the results through a synchronizer. Each merged
 * step goes to domCreator, and the quote holders it returns are queued in a buffer. Consumers read
 * NextTime, take holders with GenerateDom and call UpdateCache to let loading continue, optionally
 * passing a CountdownEvent that is signalled when the next holder is queued or loading ends. A
 * reset event gates loading and closes once the buffer holds 10,000 or more holders. Derived
 * classes must set domCreator and aggregations before starting the task, since the task reads
 * both.
 */
namespace SimulationEnvironmentControls.Models.QuoteGenerators
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;
    using TradingPlatform.BusinessLayer.Utils;

    internal abstract class QuoteGeneratorBase
    {
        #region Fields

        private readonly Interval<DateTime> historyIterval;

        private readonly Symbol symbol;

        /// <summary>
        /// Holders in generation order; the background task adds to it and GenerateDom removes from
        /// it, possibly on different threads.
        /// </summary>
        private readonly ConcurrentQueue<QuotesHolder> buffer;

        /// <summary>
        /// Starts unset, so the background task waits before its first chunk until UpdateCache is
        /// called.
        /// </summary>
        private readonly ManualResetEventSlim resetEvent;

        /// <summary>
        /// Events handed in through UpdateCache; Signal removes each one and signals it once.
        /// </summary>
        private ConcurrentQueue<CountdownEvent> countdown;

        protected readonly CancellationTokenSource cts;

        /// <summary>
        /// Written by the background task and read by the properties on other threads, hence
        /// volatile.
        /// </summary>
        private volatile bool allHistoryProcessed;

        protected QuotesHolderCreatorBase domCreator;

        protected HistoryAggregation[] aggregations;

        #endregion

        #region Constructors

        protected QuoteGeneratorBase(Symbol symbol, QuoteGenerationParametersBase quoteGenerationParameters, DateTime from, DateTime to)
        {
            this.symbol = symbol;
            this.historyIterval = new Interval<DateTime>(from, to);
            this.buffer = new ConcurrentQueue<QuotesHolder>();
            this.countdown = new ConcurrentQueue<CountdownEvent>();
            this.resetEvent = new ();
            this.resetEvent.Reset();
            this.cts = new CancellationTokenSource();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Time of the oldest queued holder, or DateTime.MaxValue when the buffer is empty, which
        /// compares later than any real quote time.
        /// </summary>
        public DateTime NextTime
        {
            get
            {
                return this.buffer.TryPeek(out var message) ? message.QuoteTime : DateTime.MaxValue;
            }
        }

        /// <summary>
        /// True only after loading has ended and every queued holder has been taken.
        /// </summary>
        public bool Finished
        {
            get
            {
                return this.allHistoryProcessed && !this.buffer.Any();
            }
        }

        /// <summary>
        /// With 9,999 holders queued and loading not done this is true; at 10,000 it turns false.
        /// </summary>
        public bool NeedUpdateCache
        {
            get
            {
                return this.buffer.Count < 10_000 && !this.allHistoryProcessed;
            }
        }

        /// <summary>
        /// The buffer is empty, but more history may still arrive.
        /// </summary>
        public bool NeedWaitCache
        {
            get
            {
                return !this.buffer.Any() && !this.allHistoryProcessed;
            }
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            // Loading stops only if the token given to the background task comes from this source.
            this.cts?.Cancel();
        }

        public void UpdateCache(CountdownEvent countdown)
        {
            if (countdown != null)
            {
                this.countdown.Enqueue(countdown);
            }

            // Opens the gate so the background task loads its next chunk.
            this.resetEvent.Set();
        }

        public QuotesHolder GenerateDom()
        {
            // On an empty buffer TryDequeue sets message to its default value, and that is what is
            // returned.
            this.buffer.TryDequeue(out var message);
            return message;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The symbol as the emulator knows it: its message under the replay item's unique id.
        /// </summary>
        protected static MessageSymbol CreateMessageSymbol(string uniqueId, Symbol symbol)
        {
            var messageSymbol = ((IMessageBuilder<MessageSymbol>)symbol).BuildMessage();
            messageSymbol.Id = uniqueId;
            return messageSymbol;
        }

        /// <summary>
        /// Tick history for the TICK1 period, bars of that period otherwise.
        /// </summary>
        protected static HistoryAggregation CreateAggregation(Period period, HistoryType historyType)
        {
            return period == Period.TICK1 ? new HistoryAggregationTick(historyType) : new HistoryAggregationTime(period, historyType);
        }

        protected void StartUpdateCacheBackgroundTask(CancellationToken token)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The chunk size comes from the first aggregation only; every aggregation is
                    // requested over the same chunks.
                    var step = this.symbol.GetHistoryDownloadingStep(this.aggregations.First());
                    var historyIntervals = this.historyIterval.Split(step).ToArray();
                    foreach (var interval in historyIntervals)
                    {
                        // Blocks until UpdateCache sets the event; on cancellation it throws, and
                        // the catch below handles that.
                        this.resetEvent.Wait(token);
                        this.RefillCache(interval, token);

                        // One chunk may push the buffer well past 10,000; the gate then closes and
                        // the next chunk waits for another UpdateCache.
                        if (!this.NeedUpdateCache)
                        {
                            this.resetEvent.Reset();
                        }
                    }

                    // Set before the final Signal, so a waiter woken then sees the history as
                    // finished.
                    this.allHistoryProcessed = true;

                    this.Signal();
                }
                catch (Exception e)
                {
                    // Any failure, cancellation included, is logged and stops loading; waiters
                    // are released and the history is marked as processed.
                    Core.Instance.Loggers.Log(e);
                    this.allHistoryProcessed = true;
                    this.Signal();
                }
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private void RefillCache(Interval<DateTime> interval, CancellationToken token)
        {
            // Holds one history list per aggregation, added in the order of the aggregations
            // array.
            using var synchronizer = new HistorySynhroniser();
            foreach (var historyAggregation in this.aggregations)
            {
                var historyData = this.symbol.GetHistory(new HistoryRequestParameters
                {
                    SymbolId = this.symbol.Id,
                    FromTime = interval.From,
                    ToTime = interval.To,
                    Aggregation = historyAggregation,
                    CancellationToken = token
                }).Select(x =>
                {
                    return x;
                }).ToList();

                synchronizer.AddItem(new (historyData));
            }

            while (synchronizer.MoveNext())
            {
                // Each merged step is passed as the item array that the creators read; a step may
                // yield no holders.
                foreach (var holder in this.domCreator.GenerateQuotesMsgs(synchronizer.Current))
                {
                    this.buffer.Enqueue(holder);
                    // Signalling after every enqueue wakes a waiting consumer as soon as one
                    // holder is available.
                    this.Signal();
                }
            }
        }

        /// <summary>
        /// Empties the queue of pending events and signals each one once; an event queued later
        /// waits for the next enqueue or for the end of loading.
        /// </summary>
        private void Signal()
        {
            while (true)
            {
                if (!this.countdown.TryDequeue(out var cntdwn))
                {
                    break;
                }

                cntdwn.Signal();
            }
        }
        
        #endregion
    }
}
