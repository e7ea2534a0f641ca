/*
 * Builds Kagi-style bars on top of an inner history processor. Initialize maps the Kagi period to
 * a tick, tick-bar or time aggregation, creates that processor and subscribes to its events.
 * AggregateHistory passes the inner processor's historical items one by one through
 * ProcessHistoryItem, which keeps the current line in _kaginHistoryItem and starts a new one when
 * price moves against it by at least _reversal tick sizes. A last item that may still change is
 * held in _lastHistoryItem and is only folded in when the inner processor reports the next item,
 * which then raises NewHistoryItem or HistoryItemUpdated. The static constructor runs the
 * Integrity checks on the platform core assembly and on this plugin's assembly before the type is
 * first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace HistoryProcessorKagi
{
    public class HistoryProcessorKagi : HistoryProcessor
    {
        #region Integrity

        /// <summary>
        /// Describes the default aggregation this processor offers: a 15-minute period on Last
        /// prices.
        /// </summary>
        public static HistoryAggregation GetInfo() => new HistoryAggregationKagi(Period.MIN15, HistoryType.Last, 10);

        /// <summary>
        /// Runs once, before first use of the type; if any check fails, the Integrity helpers end
        /// the process with exit code 0, so no instance is ever created on a failed install.
        /// </summary>
        static HistoryProcessorKagi()
        {
        Integrity.SignatureCheck.EnsureSigned(typeof(global::TradingPlatform.BusinessLayer.Core).Assembly.Location);
        Integrity.SignatureCheck.EnsureSigned(typeof(HistoryProcessorKagi).Assembly.Location);

        // Requires the platform core and this plugin to carry the same product name and version
        // attributes.
        Integrity.AssemblyMatch.EnsureSameRelease(
            typeof(global::TradingPlatform.BusinessLayer.Core).Assembly,
            typeof(HistoryProcessorKagi).Assembly);
        }

        #endregion Integrity

        #region Members

        /// <summary>
        /// Supplies the raw items this class turns into Kagi bars; set in Initialize, and null
        /// again after Dispose.
        /// </summary>
        private IHistoryProcessor _historyProcessor;
        private Symbol _symbol;
        /// <summary>
        /// Minimum move, counted in tick sizes, against the current line's direction that starts a
        /// new line.
        /// </summary>
        private int _reversal;
        private double _tickSize;
        private double _value;
        private HistoryType _historyType;
        /// <summary>
        /// The Kagi bar currently being extended; null until the first usable item arrives, and
        /// replaced on each reversal.
        /// </summary>
        private HistoryItemBar _kaginHistoryItem;
        /// <summary>
        /// Newest inner item not yet folded in, held back because the inner processor may still
        /// update it.
        /// </summary>
        private IHistoryItem _lastHistoryItem;

        #endregion Members

        #region Overrides

        /// <summary>
        /// Reads the inner processor, so Initialize must have run first.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType
            => _historyProcessor.GetSubscribeQuoteType;

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            base.Initialize(historyRequestParameters);

            // Only a Kagi aggregation is accepted; any other aggregation throws, with its name
            // appended to the message.
            if (!(historyRequestParameters.Aggregation is HistoryAggregationKagi kagiAggregation))
                throw new InvalidOperationException(StringResources.EncodedStrings.WrongAggregationMessage() + historyRequestParameters.Aggregation.Name);

            _historyType = kagiAggregation.HistoryType;
            _reversal = kagiAggregation.Reversal;
            _symbol = historyRequestParameters.Symbol;
            // The tick size is the unit in which price moves are compared with _reversal.
            _tickSize = historyRequestParameters.Symbol.TickSize;

            var period = kagiAggregation.Period;
            var aggregation = default(HistoryAggregation);

            // A Tick period with multiplier 1 maps to raw ticks, a Tick period with multiplier n
            // to n-tick bars (for example 5 gives HistoryAggregationTickBars(5, ...)), and any
            // other base period to time bars of the same period, all with the Kagi history type.
            if (period.BasePeriod == BasePeriod.Tick)
            {
                if (period.PeriodMultiplier == 1)
                    aggregation = new HistoryAggregationTick(kagiAggregation.HistoryType);
                else
                    aggregation = new HistoryAggregationTickBars(period.PeriodMultiplier, kagiAggregation.HistoryType);
            }
            else
                aggregation = new HistoryAggregationTime(period, kagiAggregation.HistoryType);

            // The inner processor gets the same request, with the mapped aggregation in place of
            // the Kagi one.
            var hrp = historyRequestParameters.Copy;
            hrp.Aggregation = aggregation;

            _historyProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(hrp);

            // A null result means the platform has no processor for the mapped aggregation; the
            // period is appended to the message.
            if (_historyProcessor == null)
                throw new InvalidOperationException(StringResources.EncodedStrings.ProcessorNotCreatedMessage() + period.ToString());

            // These handlers drive the live updates; Dispose removes them again.
            _historyProcessor.NewHistoryItem += HistoryProcessor_NewHistoryItem;
            _historyProcessor.HistoryItemUpdated += HistoryProcessor_HistoryItemUpdated;
        }

        public override void Dispose()
        {
            // Handlers are removed before disposing, so the inner processor can no longer call
            // into this instance; setting the field to null makes a second Dispose skip this
            // block.
            if (_historyProcessor != null)
            {
                _historyProcessor.NewHistoryItem -= HistoryProcessor_NewHistoryItem;
                _historyProcessor.HistoryItemUpdated -= HistoryProcessor_HistoryItemUpdated;

                _historyProcessor.Dispose();
                _historyProcessor = null;
            }

            base.Dispose();
        }

        public override void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters)
        {
            // The request range is left entirely to the inner processor, since Kagi bars are built
            // from whatever items it returns.
            _historyProcessor.CorrectHistoryRequestBorders(historyRequestParameters);
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if (historyHolder == null) throw new ArgumentNullException(StringResources.EncodedStrings.HistoryHolderParam());
            if (historyHolder.History == null) throw new ArgumentNullException(StringResources.EncodedStrings.HistoryParam());

            // The inner processor does the base aggregation; each of its items is then fed into
            // the Kagi state, which carries over between calls.
            IList<IHistoryItem> history = _historyProcessor.AggregateHistory(historyHolder);

            // With no inner items, an empty list is returned and the Kagi state is left unchanged.
            if (history == null || history.Count == 0)
                return new List<IHistoryItem>();

            // Process all items, but the last one, because the last may not be completed here
            var kaginHistory = new List<IHistoryItem>();

            // The list receives only the bars that start a line (the first bar and each reversal);
            // later items change those same instances in place.
            for (int i = 0; i < history.Count - 1; i++)
            {
                var item = history[i];
                var kaginBar = ProcessHistoryItem(item);

                if (kaginBar != null)
                    kaginHistory.Add(kaginBar);
            }

            // Process the last item
            var lasttem = history.Last();

            // The last item is processed now only while loading is unfinished and the bar is
            // complete; otherwise it waits in _lastHistoryItem for the next NewHistoryItem.
            // Example: a 15-minute bar starting at 10:00 with ToTime at 10:10 ends at 10:15, which
            // is after 10:10, so it is held back.
            if (historyHolder.ProgressPercent != 100 && IsLastBarCompleted(historyHolder.RequestParameters, lasttem))
            {
                var kaginBar = ProcessHistoryItem(lasttem);

                if (kaginBar != null)
                    kaginHistory.Add(kaginBar);
            }
            else
                _lastHistoryItem = lasttem;

            return kaginHistory;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            _historyProcessor?.ProcessQuote(messageQuote);
        }

        #endregion Overrides

        /// <summary>
        /// Returns a bar only when it starts a new line (the very first item or a reversal);
        /// otherwise it changes _kaginHistoryItem in place and returns null.
        /// </summary>
        private HistoryItemBar ProcessHistoryItem(IHistoryItem historyItem)
        {
            // Item types that GetBorderInfo does not know are skipped and leave the state
            // unchanged.
            if (!GetBorderInfo(historyItem, out BarSnapshot info))
                return null;

            if (_kaginHistoryItem == null)
            {
                // Open, High, Low and Close all start at one price, so this flat bar is handled by
                // the OPEN = CLOSE branch on the next item.
                _kaginHistoryItem = new HistoryItemBar
                {
                    TicksLeft = historyItem.TicksLeft,
                    TicksRight = info.RightBorderTicks,
                    Volume = info.Volume,
                    QuoteAssetVolume = info.QuoteAssetVolume,
                    Ticks = info.Ticks,
                    Open = info.Close,
                    Close = info.Close,
                    High = info.Close,
                    Low = info.Close,
                    OpenInterest = info.OpenInterest,
                    FundingRate = info.FundingRate
                };

                return _kaginHistoryItem;
            }

            // Distance from the current close in whole tick sizes, computed in decimal so binary
            // rounding of the doubles cannot shift it by one; the cast truncates toward zero.
            // Example: 100.00 to 99.47 with tick size 0.01 gives -53. A tick size of 0 throws
            // DivideByZeroException.
            int ticks = (int)(((decimal)info.Close - (decimal)_kaginHistoryItem.Close) / (decimal)_tickSize);

            if (_kaginHistoryItem.Close > _kaginHistoryItem.Open) //We are going UP
            {
                // Example with _reversal 10 and tick size 0.01: an up line closing at 100.00
                // reverses when a price of 99.90 or lower arrives.
                if (ticks <= -1 * _reversal)                      //Reverse to DOWN
                {
                    // The new line opens at the old close, so consecutive lines join; its volume
                    // and tick counts start from this item only.
                    var newItem = new HistoryItemBar
                    {
                        TicksLeft = historyItem.TicksLeft,
                        TicksRight = info.RightBorderTicks,
                        Volume = info.Volume,
                        QuoteAssetVolume = info.QuoteAssetVolume,
                        Ticks = info.Ticks,
                        Open = _kaginHistoryItem.Close,
                        Close = info.Close,
                        High = _kaginHistoryItem.Close,
                        Low = info.Close,
                        OpenInterest = info.OpenInterest,
                        FundingRate = info.FundingRate
                    };

                    // Before it is replaced, the old bar's High and Low are reset to the span of
                    // its open and close.
                    _kaginHistoryItem.High = Math.Max(_kaginHistoryItem.Open, _kaginHistoryItem.Close);
                    _kaginHistoryItem.Low = Math.Min(_kaginHistoryItem.Open, _kaginHistoryItem.Close);

                    _kaginHistoryItem = newItem;
                    return newItem;
                }
                else
                {
                    // Without a reversal the bar only moves its close and high on a new high; a
                    // smaller pullback still adds volume and ticks and takes the newest open
                    // interest and funding rate.
                    _kaginHistoryItem.TicksRight = info.RightBorderTicks;
                    if (_kaginHistoryItem.Close < info.Close) //We are going UP
                        _kaginHistoryItem.High = _kaginHistoryItem.Close = info.Close;
                    _kaginHistoryItem.Volume += info.Volume;
                    _kaginHistoryItem.QuoteAssetVolume += info.QuoteAssetVolume;
                    _kaginHistoryItem.Ticks += info.Ticks;
                    _kaginHistoryItem.OpenInterest = info.OpenInterest;
                    _kaginHistoryItem.FundingRate = info.FundingRate;
                }
            }
            else if (_kaginHistoryItem.Close < _kaginHistoryItem.Open) //We are going DOWN
            {
                // Mirror of the up case: a rise of at least _reversal tick sizes from a down line
                // starts an up line.
                if (ticks >= _reversal)                                //Reverse to UP
                {
                    var newItem = new HistoryItemBar
                    {
                        TicksLeft = historyItem.TicksLeft,
                        TicksRight = info.RightBorderTicks,
                        Volume = info.Volume,
                        QuoteAssetVolume = info.QuoteAssetVolume,
                        Ticks = info.Ticks,
                        Open = _kaginHistoryItem.Close,
                        Close = info.Close,
                        High = info.Close,
                        Low = _kaginHistoryItem.Close,
                        OpenInterest = info.OpenInterest,
                        FundingRate = info.FundingRate
                    };

                    _kaginHistoryItem.High = Math.Max(_kaginHistoryItem.Open, _kaginHistoryItem.Close);
                    _kaginHistoryItem.Low = Math.Min(_kaginHistoryItem.Open, _kaginHistoryItem.Close);

                    _kaginHistoryItem = newItem;
                    return newItem;
                }
                else
                {
                    _kaginHistoryItem.TicksRight = info.RightBorderTicks;
                    // The close and low move only on a new low; a smaller bounce changes just the
                    // volume, tick and latest-value fields.
                    if (_kaginHistoryItem.Close > info.Close) //We are going DOWN
                        _kaginHistoryItem.Low = _kaginHistoryItem.Close = info.Close;
                    _kaginHistoryItem.Volume += info.Volume;
                    _kaginHistoryItem.QuoteAssetVolume += info.QuoteAssetVolume;
                    _kaginHistoryItem.Ticks += info.Ticks;
                    _kaginHistoryItem.OpenInterest = info.OpenInterest;
                    _kaginHistoryItem.FundingRate = info.FundingRate;
                }
            }
            else //OPEN = CLOSE
            {
                // A flat bar's close simply follows the price, so the first move of any size gives
                // the line its direction, and High and Low cover the open-to-close span.
                _kaginHistoryItem.TicksRight = info.RightBorderTicks;
                _kaginHistoryItem.Close = info.Close;
                _kaginHistoryItem.High = Math.Max(_kaginHistoryItem.Open, _kaginHistoryItem.Close);
                _kaginHistoryItem.Low = Math.Min(_kaginHistoryItem.Open, _kaginHistoryItem.Close);
                _kaginHistoryItem.Volume += info.Volume;
                _kaginHistoryItem.QuoteAssetVolume += info.QuoteAssetVolume;
                _kaginHistoryItem.Ticks += info.Ticks;
                _kaginHistoryItem.OpenInterest = info.OpenInterest;
                _kaginHistoryItem.FundingRate = info.FundingRate;
            }

            return null;
        }

        /// <summary>
        /// Reduces bar, tick and last-trade items to one BarSnapshot shape; returns false, with a
        /// null snapshot, for any other item type.
        /// </summary>
        private bool GetBorderInfo(IHistoryItem historyItem, out BarSnapshot info)
        {
            switch (historyItem)
            {
                case HistoryItemBar bar:
                    {
                        info = new BarSnapshot
                        {
                            Close = bar.Close,
                            Volume = bar.Volume,
                            QuoteAssetVolume = bar.QuoteAssetVolume,
                            Ticks = bar.Ticks,
                            RightBorderTicks = bar.TicksRight,
                            OpenInterest = bar.OpenInterest,
                            FundingRate = bar.FundingRate
                        };

                        return true;
                    }

                case HistoryItemTick tick:
                    {
                        // Quote ticks count as one tick with zero volume; the price is the ask,
                        // the bid or their midpoint by _historyType, and 0.0 for any other history
                        // type. Open interest and funding rate stay NaN.
                        info = new BarSnapshot
                        {
                            Close = _historyType switch
                            {
                                HistoryType.Ask => tick.Ask,
                                HistoryType.Bid => tick.Bid,
                                HistoryType.Midpoint => (tick.Ask + tick.Bid) / 2,
                                _ => 0.0
                            },
                            Volume = 0,
                            QuoteAssetVolume = 0,
                            Ticks = 1,
                            RightBorderTicks = tick.TicksLeft
                        };

                        return true;
                    }

                case HistoryItemLast last:
                    {
                        // A trade counts as one tick at its price; FundingRate keeps the NaN
                        // default.
                        info = new BarSnapshot
                        {
                            Close = last.Price,
                            Volume = last.Volume,
                            Ticks = 1,
                            RightBorderTicks = last.TicksLeft,
                            OpenInterest = last.OpenInterest,
                            QuoteAssetVolume = last.QuoteAssetVolume,
                        };

                        return true;
                    }

                default:
                    {
                        info = null;
                        return false;
                    }
            }
        }

        /// <summary>
        /// Items that are not bars always count as complete. Tick bars are complete once their tick
        /// count reaches the configured count; time bars are complete when start plus period is at
        /// or before ToTime; any other aggregation counts as complete.
        /// </summary>
        private static bool IsLastBarCompleted(HistoryRequestParameters requestParameters, IHistoryItem item)
        {
            var lastHistoryItem = item as HistoryItemBar;

            if (lastHistoryItem == null) return true;

            switch (requestParameters.Aggregation)
            {
                case HistoryAggregationTickBars tickBarsAggregation:
                    return lastHistoryItem.Ticks >= tickBarsAggregation.TicksCount;

                case HistoryAggregationTime timeBarsAggregation:
                    return lastHistoryItem.TicksLeft + timeBarsAggregation.Period.Ticks <= requestParameters.ToTime.Ticks;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Common view of one inner item, as far as ProcessHistoryItem needs it.
        /// </summary>
        private class BarSnapshot
        {
            public long RightBorderTicks { get; set; }
            public double Close { get; set; }
            public double Volume { get; set; }
            public double QuoteAssetVolume { get; set; }
            public long Ticks { get; set; }
            public double OpenInterest { get; set; }
            public double FundingRate { get; set; }

            /// <summary>
            /// Fields a source item does not set stay NaN instead of 0.
            /// </summary>
            public BarSnapshot()
            {
                OpenInterest = Double.NaN;
                FundingRate = Double.NaN;
                QuoteAssetVolume = Double.NaN;
            }
        }

        /// <summary>
        /// Called when new item arrived
        /// </summary>
        private void HistoryProcessor_NewHistoryItem(object sender, HistoryEventArgs e)
        {
            // A new inner item means the held one is final, so it is folded in now: a new Kagi
            // line is raised as a new item, anything else as an update of the current line.
            if (_lastHistoryItem != null)
            {
                HistoryItemBar kaginBar = ProcessHistoryItem(_lastHistoryItem);

                if (kaginBar != null)
                    OnNewHistoryItem(new HistoryEventArgs { HistoryItem = kaginBar });
                else
                    OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = _kaginHistoryItem });
            }

            // The newly arrived item is held in turn until it is either updated or followed by the
            // next one.
            _lastHistoryItem = e.HistoryItem;
        }


        /// <summary>
        /// Called when the last item was updated
        /// </summary>
        private void HistoryProcessor_HistoryItemUpdated(object sender, HistoryEventArgs e)
        {
            // Updates only replace the held item; nothing is raised until the next item arrives.
            _lastHistoryItem = e.HistoryItem;
        }
    } // Processor
} // Namespace
