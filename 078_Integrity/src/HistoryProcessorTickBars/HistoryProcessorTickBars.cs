/*
 * Builds tick bars for a platform history request, where each bar closes after a set number of
 * price updates, first from loaded history and then from live quotes. Initialize reads the bar
 * size and price type from the request's tick-bars aggregation. AggregateHistory then works in one
 * of three ways: it builds bars from raw ticks through BuildBarIterative, merges smaller loaded
 * bars, or returns loaded bars of the requested size as they are. Whatever bar is still open
 * afterwards stays in _historyItemBar. ProcessQuote continues that bar and raises new-item or
 * updated-item events, and GetTimeToNextBar reports how many ticks it still lacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using Integrity;
using Resources;

namespace HistoryProcessorTickBars
{
    /// <summary>
    /// Allow plot Bars loading data localy tick by tick by selected bars range
    /// </summary>
    public sealed class HistoryProcessorTickBars : HistoryProcessor
    {
        #region Private fields
        /// <summary>
        /// Number of price updates that complete one bar. It is 1 until Initialize reads the
        /// aggregation's TicksCount.
        /// </summary>
        private int _ticksRange;
        /// <summary>
        /// Set by Initialize when the symbol's metadata does not list tick bars as an allowed
        /// aggregation. When set, BuildBarIterative also asks the base IsResetRequired whether a
        /// new bar must start.
        /// </summary>
        private bool _hasToCheckNullNumberOfTicks;
        /// <summary>
        /// Chooses which price feeds the bars (bid, ask, mid, last or mark) and which live quote
        /// messages are accepted.
        /// </summary>
        private HistoryType _historyType;
        /// <summary>
        /// The bar currently being built, shared by AggregateHistory, ProcessQuote and
        /// GetTimeToNextBar. Its TicksLeft and TicksRight hold time ticks, while its Ticks field
        /// counts updates. Null means the next update opens a new bar.
        /// </summary>
        private HistoryItemBar _historyItemBar;
        #endregion

        #region Properties
        /// <summary>
        /// Get HistoryAggregationTickBars instance.
        /// </summary>
        /// <returns></returns>
        public static HistoryAggregation GetInfo() => new HistoryAggregationTickBars(1, HistoryType.Last);

        /// <summary>
        /// Maps the price type to the live stream to subscribe to. Bid, ask, bid/ask and midpoint
        /// all need the Quote stream, Last and Mark have their own streams, and any other type
        /// subscribes to nothing.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType =>
                   this._historyType switch
                   {
                       HistoryType.Bid => SubscribeQuoteType.Quote,
                       HistoryType.Ask => SubscribeQuoteType.Quote,
                       HistoryType.BidAsk => SubscribeQuoteType.Quote,
                       HistoryType.MidPoint => SubscribeQuoteType.Quote,
                       HistoryType.Last => SubscribeQuoteType.Last,
                       HistoryType.Mark => SubscribeQuoteType.Mark,
                       _ => null,
                   };
        #endregion
        /// <summary>
        /// Runs once, before the type is first used. It checks the signatures of the platform Core
        /// assembly and of this assembly, and that both report the same product and version. Each
        /// helper ends the process on failure.
        /// </summary>
        static HistoryProcessorTickBars()
        {
            SignatureCheck.EnsureValidSignature(typeof(Core).Assembly.Location);
            SignatureCheck.EnsureValidSignature(typeof(HistoryProcessorTickBars).Assembly.Location);
            AssemblyIdentityCheck.EnsureSameProductAndVersion(typeof(Core).Assembly, typeof(HistoryProcessorTickBars).Assembly);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public HistoryProcessorTickBars()
            : base()
        {
            // Gives a usable range of one tick until Initialize replaces it with the requested
            // count.
            this._ticksRange = 1;
            this.IsResetOnDayOpeningAllowed = true;
        }
        /// <summary>
        /// Method to init all required parameters for processor initialization
        /// Called internal by the platform
        /// </summary>
        /// <param name="historyRequestParameters"></param>
        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            base.Initialize(historyRequestParameters);
            // Only tick-bars aggregations are accepted; the thrown message is a stored prefix
            // followed by the aggregation's name.
            if (historyRequestParameters.Aggregation is not HistoryAggregationTickBars barsIntervalAggregation)
            {
                throw new InvalidOperationException(StringTable.UnsupportedAggregationMessage() + historyRequestParameters.Aggregation.Name);
            }

            this._historyType = barsIntervalAggregation.HistoryType;
            this._ticksRange = barsIntervalAggregation.TicksCount;

            // The comparison with true makes a null symbol count as "not allowed", so the flag is
            // set then as well.
            this._hasToCheckNullNumberOfTicks = historyRequestParameters.Symbol?.HistoryMetadata.AllowedAggregations.Contains(StringTable.TickBarsAggregationKey()) != true;
        }
    
        /// <summary>
        /// Aggregates the loaded history into bars of the requested number of ticks
        /// Called internal by the platform
        /// </summary>
        /// <param name="historyHolder"></param>
        /// <exception cref="InvalidOperationException"></exception>
        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if (historyHolder is null)
            {
                throw new ArgumentNullException(StringTable.HistoryHolderName());
            }

            if (historyHolder.History is null)
            {
                throw new ArgumentNullException(StringTable.HistoryName());
            }

            // Branches on the aggregation the history was actually loaded with, which may differ
            // from the requested one held in the fields.
            switch (historyHolder.RequestParameters.Aggregation)
            {
                // Tick
                case HistoryAggregationTick:
                    // The history was loaded as raw ticks, so every tick is fed one by one into
                    // bars of _ticksRange.
                    return this.GetHistoryTickByTickIterable(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
                // TicksRange
                case HistoryAggregationTickBars barsIntervalAggregation:
                    // Loaded bars bigger than the requested size cannot be split into smaller
                    // bars.
                    if (this._ticksRange < barsIntervalAggregation.TicksCount)
                    {
                        throw new InvalidOperationException($"{barsIntervalAggregation.Name}" + StringTable.TicksCountErrorMiddle() + $"{barsIntervalAggregation.TicksCount}" + StringTable.TicksCountErrorEnd());
                    }

                    if (this._ticksRange == barsIntervalAggregation.TicksCount)
                    {
                        // The history is already in bars of the requested size. A missing right
                        // edge is set to one time tick before the next bar's left edge, so a next
                        // TicksLeft of 1000 gives 999. The loop stops before the last bar, which
                        // has no successor.
                        for (int i = 0; i < historyHolder.History.Count - 1; i++)
                        {
                            if (historyHolder.History[i].TicksRight == 0)
                            {
                                historyHolder.History[i].TicksRight = historyHolder.History[i + 1].TicksLeft - 1;
                            }
                        }

                        // The final loaded bar is kept as the open bar only when its tick count
                        // differs from the range, so live quotes keep filling it; a full last bar
                        // leaves the field as it was.
                        if (historyHolder.History.LastOrDefault() is HistoryItemBar lastItem && lastItem.Ticks != this._ticksRange)
                        {
                            this._historyItemBar = lastItem;
                        }

                        return historyHolder.History;
                    }
                    else
                    {
                        // Smaller loaded bars are merged until each merged bar reaches the
                        // requested tick count.
                        return this.GetTicksRangeCollectionIterable(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
                    }
                // unsupported
                default:
                    throw new InvalidOperationException(historyHolder.RequestParameters.Aggregation.Name + StringTable.UnsupportedAggregationSuffix());
            }
        }

        /// <summary>
        /// This method calls each time new quote is received for the requested symbol.
        /// Intended to build aggregation in real time
        /// </summary>
        /// <param name="messageQuote"></param>
        public override void ProcessQuote(MessageQuote messageQuote)
        {
            // Quotes earlier than the open bar's right edge are already counted in history and
            // are dropped so they are not counted twice.
            if (this._historyItemBar is not null)
            {
                if (this._historyItemBar.TicksRight > messageQuote.Time.Ticks)
                {
                    return;
                }
            }

            double price = double.NaN;
            double volume = 0;
            double quoteAssetVolume = 0;
            double openInterest = double.NaN;
            double fundingRate = double.NaN;

            // Picks the price for this update from the message type. Messages that do not match
            // the configured history type are dropped and never reach the bar.
            switch (messageQuote)
            {
                case Quote quote:
                    switch (this._historyType)
                    {
                        case HistoryType.Bid:
                            price = quote.Bid;
                            break;
                        case HistoryType.Ask:
                            price = quote.Ask;
                            break;
                        case HistoryType.BidAsk:
                        case HistoryType.MidPoint:
                            // Bid/ask and midpoint both use the bid and ask average; for example,
                            // bid 10 and ask 12 give 11.
                            price = (quote.Bid + quote.Ask) / 2;
                            break;
                        case HistoryType.Last:
                            // Last-price bars are fed only by Last messages, so plain bid/ask
                            // quotes are ignored.
                            return;
                        default:
                            return;
                    }
                    break;
                case Last last:
                    if (this._historyType != HistoryType.Last)
                    {
                        return;
                    }

                    price = last.Price;
                    volume = last.Size;
                    openInterest = last.OpenInterest;
                    quoteAssetVolume = last.QuoteAssetVolume;

                    break;
                case Mark mark:
                    if (this._historyType != HistoryType.Mark)
                    {
                        return;
                    }

                    price = mark.Price;
                    // A NaN size is not added, so volume stays at 0 for that update.
                    if (!double.IsNaN(mark.Size))
                    {
                        volume = mark.Size;
                    }
                    break;
                default:
                    return;
            }

            // A true result means the update opened a fresh bar, so listeners get a new item;
            // otherwise the open bar was extended and an update event is raised.
            if (this.BuildBarIterative(messageQuote.Time.Ticks, price, volume, quoteAssetVolume, openInterest, fundingRate))
            {
                this.OnNewHistoryItem(new HistoryEventArgs() { HistoryItem = this._historyItemBar as IHistoryItem });
                return;
            }

            this.OnHistoryItemUpdated(new HistoryEventArgs() { HistoryItem = this._historyItemBar as IHistoryItem });
        }
        /// <summary>
        /// Method return how many ticks (in string format) left to form new candle
        /// </summary>
        /// <returns></returns>
        public override string GetTimeToNextBar()
        {
            if (this._historyItemBar == null)
            {
                return null;
            }
            // Remaining ticks are the range minus the ticks already in the open bar; for example,
            // a range of 100 with 37 ticks gives 63 plus the stored suffix.
            return $"{this._ticksRange - this._historyItemBar.Ticks}" + StringTable.TicksLeftSuffix();
        }

        public override void Dispose()
        {
            // Drops the open bar so no later call continues a bar from before disposal.
            this._historyItemBar = null;
            base.Dispose();
        }

        #region Private methods

        private IList<IHistoryItem> GetHistoryTickByTickIterable(IList<IHistoryItem> sourceHistory, CancellationToken cancellationToken)
        {
            List<IHistoryItem> history = new();

            // Each source item is one tick; its TicksLeft serves as the update time.
            foreach (IHistoryItem sourceItem in sourceHistory)
            {
                // On cancellation the bars built so far are returned as a partial result.
                if (cancellationToken.IsCancellationRequested)
                {
                    return history;
                }

                double price = double.NaN;

                double volume = 0;
                double quoteAssetVolume = 0;
                double openInterest = double.NaN;
                double fundingRate = double.NaN;

                // Only the Last type carries funding rate and quote volume, and only Last and Mark
                // carry volume; bid, ask and mid bars have zero volume.
                switch (this._historyType)
                {
                    case HistoryType.Bid:
                        price = sourceItem[PriceType.Bid];
                        break;
                    case HistoryType.Ask:
                        price = sourceItem[PriceType.Ask];
                        break;
                    case HistoryType.BidAsk:
                    case HistoryType.MidPoint:
                        price = (sourceItem[PriceType.Bid] + sourceItem[PriceType.Ask]) / 2;
                        break;
                    case HistoryType.Last:
                        price = sourceItem[PriceType.Last];
                        volume = sourceItem[PriceType.Volume];
                        openInterest = sourceItem[PriceType.OpenInterest];
                        fundingRate = sourceItem[PriceType.FundingRate];
                        quoteAssetVolume = sourceItem[PriceType.QuoteVolume];
                        break;
                    case HistoryType.Mark:
                        price = sourceItem[PriceType.Mark];
                        volume = sourceItem[PriceType.Volume];
                        break;
                    default:
                        // Unknown price types skip the item, so it adds neither a bar nor a tick.
                        continue;
                }

                // A bar is added to the result as soon as it opens. Later ticks keep changing the
                // same object through _historyItemBar, so the entry is complete once the next bar
                // starts.
                if (this.BuildBarIterative(sourceItem.TicksLeft, price, volume, quoteAssetVolume, openInterest, fundingRate))
                {
                    history.Add(this._historyItemBar);
                }
            }

            return history;
        }

        private IList<IHistoryItem> GetTicksRangeCollectionIterable(IList<IHistoryItem> sourceHistory, CancellationToken cancellationToken)
        {
            List<IHistoryItem> history = new();

            foreach (IHistoryItem sourceItem in sourceHistory)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return history;
                }

                // The first source bar of a group copies all its values, including its own Ticks
                // count, rather than starting at one.
                if (this._historyItemBar == null)
                {
                    this._historyItemBar = new HistoryItemBar()
                    {
                        TicksLeft = sourceItem.TicksLeft,
                        TicksRight = sourceItem.TicksRight,
                        Open = sourceItem[PriceType.Open],
                        High = sourceItem[PriceType.High],
                        Low = sourceItem[PriceType.Low],
                        Close = sourceItem[PriceType.Close],
                        Volume = sourceItem[PriceType.Volume],
                        QuoteAssetVolume = sourceItem[PriceType.QuoteVolume],
                        Ticks = (long)sourceItem[PriceType.Ticks],
                        OpenInterest = sourceItem[PriceType.OpenInterest],
                        FundingRate = sourceItem[PriceType.FundingRate],
                    };
                }
                else
                {
                    // Merges the source bar: highest high, lowest low, latest close, summed
                    // volumes and tick counts, and the widest right edge.
                    this._historyItemBar.TicksRight = Math.Max(this._historyItemBar.TicksRight, sourceItem.TicksRight);
                    this._historyItemBar.High = Math.Max(this._historyItemBar.High, sourceItem[PriceType.High]);
                    this._historyItemBar.Low = Math.Min(this._historyItemBar.Low, sourceItem[PriceType.Low]);
                    this._historyItemBar.Close = sourceItem[PriceType.Close];
                    this._historyItemBar.Volume += sourceItem[PriceType.Volume];
                    this._historyItemBar.QuoteAssetVolume += sourceItem[PriceType.QuoteVolume];
                    this._historyItemBar.Ticks += (long)sourceItem[PriceType.Ticks];

                    var openInterest = sourceItem[PriceType.OpenInterest];
                    if (!double.IsNaN(openInterest))
                    {
                        this._historyItemBar.OpenInterest = openInterest;
                    }

                    var fundingRate = sourceItem[PriceType.FundingRate];
                    if (!double.IsNaN(fundingRate))
                    {
                        this._historyItemBar.FundingRate = fundingRate;
                    }
                }

                // A bar closes once the summed ticks reach or pass the range, for example
                // 60 + 60 against 100 closes at 120.
                if (this._historyItemBar.Ticks >= this._ticksRange)
                {
                    history.Add(this._historyItemBar as IHistoryItem);
                    this._historyItemBar = null;
                }
            }

            // in case last bar has not completed yet
            if (this._historyItemBar != null)
            {
                // The unfinished bar is returned as well and stays in _historyItemBar, so live
                // quotes continue it instead of opening a new one.
                history.Add(this._historyItemBar);
            }

            return history;
        }

        /// <summary>
        /// Adds one update at the given time. It returns true when the update opened a new bar and
        /// false when it extended the open one.
        /// </summary>
        private bool BuildBarIterative(long ticks, double price, double volume, double quoteAssetVolume, double openInterest, double fundingRate)
        {
            if (this._historyItemBar == null)
            {
                this.CreateNewHistoryItemBar(ticks, price, volume, quoteAssetVolume, openInterest, fundingRate);
                return true;
            }

            // Only when the symbol has no native tick-bar aggregation does a reset condition from
            // the base class cut a bar short and start a new one.
            if (this._hasToCheckNullNumberOfTicks && this.IsResetRequired(this._historyItemBar.TicksLeft, ticks))
            {
                this.CreateNewHistoryItemBar(ticks, price, volume, quoteAssetVolume, openInterest, fundingRate);
                return true;
            }

            // Fullness is checked before adding, so the update after the one that filled the bar
            // opens the next bar. With a range of 3, updates 1 to 3 make a bar of 3 ticks, and
            // update 4 starts a new bar.
            if (this._historyItemBar.Ticks == this._ticksRange)
            {
                this.CreateNewHistoryItemBar(ticks, price, volume, quoteAssetVolume, openInterest, fundingRate);
                return true;
            }

            // The right edge only moves forward, so an update with an earlier time does not shrink
            // the bar.
            this._historyItemBar.TicksRight = Math.Max(this._historyItemBar.TicksRight, ticks);

            this._historyItemBar.High = Math.Max(this._historyItemBar.High, price);
            this._historyItemBar.Low = Math.Min(this._historyItemBar.Low, price);
            this._historyItemBar.Close = price;
            this._historyItemBar.Volume += volume;
            this._historyItemBar.QuoteAssetVolume += quoteAssetVolume;
            this._historyItemBar.Ticks++;

            // Open interest and funding rate are overwritten only by real values, so the last
            // known value carries through updates that have NaN.
            if (!double.IsNaN(openInterest))
            {
                this._historyItemBar.OpenInterest = openInterest;
            }

            if (!double.IsNaN(fundingRate))
            {
                this._historyItemBar.FundingRate = fundingRate;
            }

            return false;
        }

        private void CreateNewHistoryItemBar(long ticks, double price, double volume, double quoteAssetVolume, double openInterest, double fundingRate)
        {
            // A new bar holds exactly one update: open, high, low and close all equal that price,
            // and both edges equal its time.
            this._historyItemBar = new HistoryItemBar()
            {
                TicksLeft = ticks,
                TicksRight = ticks,
                Open = price,
                High = price,
                Low = price,
                Close = price,
                Volume = volume,
                QuoteAssetVolume = quoteAssetVolume,
                Ticks = 1,
                OpenInterest = openInterest,
                FundingRate = fundingRate,
            };
        }
        #endregion
    }
}
