/*
 * Builds time-based bars (open, high, low, close, volume, tick count, open interest and funding
 * rate) from either a loaded list of history items or a live stream of quotes. Both paths first
 * turn their input into a BarUpdate value and pass it to TryProcessBarUpdate, which either starts
 * a new bar in currentHistoryItemBar or merges the update into it, with session state from
 * SessionTransitionMonitor deciding where bars break. Initialize must run first, because it sets
 * the history type, period, bar creator and symbol that every later call reads. History
 * aggregation returns the bars it started as a list, while ProcessQuote raises new-item or
 * item-updated events for that same shared current bar.
 */
namespace HistoryProcessorTime;

using System;
using System.Collections.Generic;
using System.Threading;

using Integrity;
using Localization;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Misc;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Extensions;

public class HistoryProcessorTime : HistoryProcessor
{
    /// <summary>
    /// Default aggregation for this processor: one-minute bars built from Last prices.
    /// </summary>
    public static HistoryAggregation GetInfo()
    {
        return new HistoryAggregationTime(Period.MIN1, HistoryType.Last);
    }

    /// <summary>
    /// Chooses the live feed the bars need: trades for Last, quotes for the bid/ask-based types and
    /// Footprint, mark prices for Mark, and null for any other type.
    /// </summary>
    public override SubscribeQuoteType? GetSubscribeQuoteType => historyType switch
    {
        HistoryType.Last => SubscribeQuoteType.Last,
        HistoryType.BidAsk or HistoryType.Ask or HistoryType.Bid or HistoryType.Footprint => SubscribeQuoteType.Quote,
        HistoryType.Mark => SubscribeQuoteType.Mark,
        _ => null
    };

    /// <summary>
    /// Runs once before the type is first used. It requires an accepted signature on both the
    /// platform core assembly and this assembly, and requires matching product and version
    /// attributes on the two. A failed check ends the process inside the guard classes instead of
    /// throwing.
    /// </summary>
    static HistoryProcessorTime()
    {
        SignatureGuard.EnsureSigned(typeof(Core).Assembly.Location);
        SignatureGuard.EnsureSigned(typeof(HistoryProcessorTime).Assembly.Location);
        AssemblyMatchGuard.EnsureMatching(typeof(Core).Assembly, typeof(HistoryProcessorTime).Assembly);
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true when no symbol is set yet. Otherwise,
    /// for Last or Mark histories the symbol's AllowCalculateRealtimeTrades decides, and for every
    /// other type AllowCalculateRealtimeTicks decides. Example: a Bid history with
    /// AllowCalculateRealtimeTicks false gives false, so tick counts stay zero.
    /// </summary>
    private bool CalculateTicks
    {
        get
        {
            bool calculateTicks = symbol == null ||
                      (symbol.HistoryType == HistoryType.Last ||
                       symbol.HistoryType == HistoryType.Mark) &&
                      symbol.AllowCalculateRealtimeTrades ||
                      symbol.HistoryType != HistoryType.Last &&
                      symbol.HistoryType != HistoryType.Mark &&
                      symbol.AllowCalculateRealtimeTicks;
            return calculateTicks;
        }
    }

    private Symbol symbol;
    private Period historyPeriod;
    private HistoryType historyType;
    private HistoryItemBarCreator historyItemBarCreator;
    /// <summary>
    /// Bar currently being built; null until the first bar starts. History aggregation and live
    /// quotes share it, so live updates continue the last bar that history produced.
    /// </summary>
    private HistoryItemBar? currentHistoryItemBar;
    /// <summary>
    /// Tick time of the latest accepted non-DayBar quote, or of the last item added by tick
    /// aggregation; ProcessQuote drops quotes older than this. Zero means no limit has been set
    /// yet.
    /// </summary>
    private long firstTicks = 0;

    public HistoryProcessorTime()
    {
        // Placeholder until Initialize replaces it with the requested period.
        historyPeriod = Period.MIN1;
    }

    /// <summary>
    /// Accepts only time aggregations and rejects tick-based periods. base.Initialize is called
    /// before SessionTransitionMonitor is handed to the bar creator.
    /// </summary>
    public override void Initialize(HistoryRequestParameters historyRequestParameters)
    {
        base.Initialize(historyRequestParameters);
        if (historyRequestParameters.Aggregation is not HistoryAggregationTime aggregation)
        {
            throw new InvalidOperationException(LocalizedStrings.UnsupportedAggregationPrefix() + historyRequestParameters.Aggregation.Name);
        }

        this.historyType = aggregation.HistoryType;

        if (aggregation.Period.BasePeriod == BasePeriod.Tick)
        {
            throw new ArgumentException(LocalizedStrings.TickPeriodNotSupported());
        }

        this.historyPeriod = aggregation.Period;
        // The creator maps a time to the left and right tick borders of the bar that contains it.
        this.historyItemBarCreator = HistoryItemBarCreator.CreateHistoryAggregator(this.historyPeriod, SessionTransitionMonitor);
        this.symbol = historyRequestParameters.Symbol;
    }

    /// <summary>
    /// Dispatches on the holder's aggregation. For tick aggregation, each item feeds bars with the
    /// creator set to a one-tick period. For time aggregation, the creator takes the holder's
    /// period, which may equal or be smaller than the initialized period but not larger. Any other
    /// aggregation throws.
    /// </summary>
    public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
    {
        if (historyHolder == null)
        {
            throw new ArgumentNullException(LocalizedStrings.HistoryHolderName());
        }
        if (historyHolder.History == null)
        {
            throw new ArgumentNullException(LocalizedStrings.HistoryName());
        }

        switch (historyHolder.RequestParameters.Aggregation)
        {
            case HistoryAggregationTick _:
                // means that ticks are aggregated (one bar - one trade)
                historyItemBarCreator.HistoryPeriod = Period.TICK1;
                return AggregateHistoryTick(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
            case HistoryAggregationTime historyAggregationTime:
            {
                if (historyAggregationTime.Period > historyPeriod)
                {
                    throw new ArgumentNullException(LocalizedStrings.PeriodTooLargePrefix() + historyPeriod + LocalizedStrings.PeriodTooLargeSeparator() + historyAggregationTime.Period);
                }

                historyItemBarCreator.HistoryPeriod = historyAggregationTime.Period;
                return AggregateHistory(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
            }
            default:
                throw new ArgumentNullException(LocalizedStrings.UnknownAggregationPrefix() + historyHolder.RequestParameters.Aggregation.Name);
        }
    }

    /// <summary>
    /// Live path. A non-DayBar quote older than firstTicks is dropped, and an equal or newer one
    /// moves firstTicks forward; for example, with firstTicks at 1000, a quote at 999 is dropped
    /// and a quote at 1000 is accepted. Accepted updates raise a new-item event when a bar was
    /// started and an update event otherwise. Both events carry currentHistoryItemBar, which by
    /// then is the new or the updated bar.
    /// </summary>
    public override void ProcessQuote(MessageQuote messageQuote)
    {
        ArgumentNullException.ThrowIfNull(messageQuote, LocalizedStrings.MessageQuoteName());

        // DayBar messages skip the time filter and leave firstTicks unchanged, since their time is
        // replaced with default during conversion.
        if (messageQuote is not DayBar)
        {
            if (firstTicks != 0)
            {
                if (messageQuote.Time.Ticks < firstTicks)
                {
                    return;
                }
            }
            firstTicks = messageQuote.Time.Ticks;
        }

        if (!TryConvertMessageQuoteToBarUpdate(messageQuote, out var barUpdate))
        {
            return;
        }

        if (TryProcessBarUpdate(barUpdate, out var newHistoryItem))
        {
            if (newHistoryItem != null)
            {
                OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentHistoryItemBar });
            }
            else
            {
                OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = currentHistoryItemBar });
            }
        }
    }

    /// <summary>
    /// Snaps the requested range to bar borders for the aggregation's period, using a local creator
    /// so the instance's creator is untouched. MinValue and MaxValue mean open-ended and are kept.
    /// Non-time aggregations return without changes.
    /// </summary>
    public override void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters)
    {

        if (historyRequestParameters.Aggregation is not HistoryAggregationTime aggregation)
        {
            return;
        }

        var historyItemBarCreator = HistoryItemBarCreator.CreateHistoryAggregator(aggregation.Period, SessionTransitionMonitor);

        // left border
        DateTime leftBorder = historyRequestParameters.FromTime;
        if (leftBorder != DateTime.MaxValue &&
            leftBorder != DateTime.MinValue)
        {
            historyItemBarCreator.FindBarBorders(leftBorder, out var leftTicksBorder, out var _);
            // FromTime moves back to the left border of its bar, marked as UTC.
            historyRequestParameters.FromTime = new DateTime(leftTicksBorder, DateTimeKind.Utc);
        }

        // right border
        DateTime rightBorder = historyRequestParameters.ToTime;
        if (rightBorder != DateTime.MaxValue &&
            rightBorder != DateTime.MinValue)
        {
            historyItemBarCreator.FindBarBorders(rightBorder, out var rightTicksBorderLeft, out var rightTicksBorderRight);
            long rightTicks = rightBorder.Ticks;
            // ToTime moves to its bar's right border only when it lies after the left border and
            // either before the right border or exactly one tick away from it. Example with
            // borders 600 and 1200: 900 becomes 1200, while 600 stays 600.
            if (rightTicks > rightTicksBorderLeft)
            {
                if (rightTicks < rightTicksBorderRight || Math.Abs(rightTicks - rightTicksBorderRight) == 1)
                {
                    historyRequestParameters.ToTime = new DateTime(rightTicksBorderRight, DateTimeKind.Utc);
                }
            }
        }
    }

    public override void Dispose()
    {
        // Clearing the bar makes GetTimeToNextBar return null after disposal.
        this.currentHistoryItemBar = null;
        base.Dispose();
    }

    /// <summary>
    /// Walks the items in order and returns the bars built so far if cancellation is requested.
    /// Items that fail conversion or processing are skipped. Only newly started bars are added;
    /// later updates change those same objects, so the last bar in the list is still open and
    /// remains currentHistoryItemBar for live quotes.
    /// </summary>
    private IList<IHistoryItem> AggregateHistory(
        IList<IHistoryItem> historyItems,
        CancellationToken cancellationToken)
    {
        var resultHistory = new List<IHistoryItem>();

        foreach (var aggregatedItem in historyItems)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return resultHistory;
            }

            if (!TryConvertHistoryItemToBarUpdate(aggregatedItem, out var barUpdate))
            {
                continue;
            }

            if (!TryProcessBarUpdate(barUpdate, out var newHistoryItem))
            {
                continue;
            }

            if (newHistoryItem != null)
            {
                resultHistory.Add(newHistoryItem);
            }
        }

        return resultHistory;
    }

    /// <summary>
    /// Like AggregateHistory, but it also records the left time of each item that started a bar. As
    /// a result, ProcessQuote ignores live quotes older than the last added history item.
    /// </summary>
    private IList<IHistoryItem> AggregateHistoryTick(
        IList<IHistoryItem> historyItems,
        CancellationToken cancellationToken)
    {
        var resultHistory = new List<IHistoryItem>();

        foreach (var aggregatedItem in historyItems)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return resultHistory;
            }

            if (TryConvertHistoryItemToBarUpdate(aggregatedItem, out var barUpdate) &&
                TryProcessBarUpdate(barUpdate, out var newHistoryItem) &&
                newHistoryItem != null)
            {
                resultHistory.Add(newHistoryItem);
                 firstTicks= aggregatedItem.TicksLeft;
            }
        }

        return resultHistory;
    }

    public override string GetTimeToNextBar()
    {
        if (currentHistoryItemBar == null)
        {
            return null;
        }
        // Time left is the current bar's right border minus the connection's server time,
        // formatted by ToReadable.
        return (currentHistoryItemBar.TimeRight - symbol.Connection.ServerTime).ToReadable();
    }

    /// <summary>
    /// One normalized input to a bar. NaN in a value field means "not supplied", and
    /// UpdateHistoryItemBar skips those fields. A default TimeLeft marks a DayBar update that
    /// carries only open interest and funding rate.
    /// </summary>
    private readonly struct BarUpdate
    {
        public DateTime TimeLeft { get; init; }
        public double Open { get; init; }
        public double High { get; init; }
        public double Low { get; init; }
        public double Close { get; init; }
        public double Volume { get; init; }
        public long Ticks { get; init; }
        public double QuoteAssetVolume { get; init; }
        public double OpenInterest { get; init; }
        public double FundingRate { get; init; }
    }

    /// <summary>
    /// A ready bar supplies its own values, with ticks only when CalculateTicks holds. Any other
    /// item is treated as a single price chosen by historyType and used as open, high, low and
    /// close; for BidAsk the midpoint is used, so bid 100 and ask 102 give 101. Only Last also
    /// supplies volume, one tick, open interest, funding rate and quote asset volume. Types not
    /// listed here, such as Footprint, leave the prices NaN and return false, so callers skip the
    /// item.
    /// </summary>
    private bool TryConvertHistoryItemToBarUpdate(IHistoryItem historyItem, out BarUpdate barUpdate)
    {
        double open = double.NaN;
        double high = double.NaN;
        double low = double.NaN;
        double close = double.NaN;
        double volume = 0;
        double quoteAssetVolume = 0;
        long ticks = 0;
        double openInterest = double.NaN;
        double fundingRate = double.NaN;
        bool result = false;

        if (historyItem is HistoryItemBar barHistory)
        {
            open = barHistory.Open;
            high = barHistory.High;
            low = barHistory.Low;
            close = barHistory.Close;
            volume = barHistory.Volume;
            quoteAssetVolume = barHistory.QuoteAssetVolume;
            if (CalculateTicks)
            {
                ticks = barHistory.Ticks;
            }

            openInterest = barHistory.OpenInterest;
            fundingRate = barHistory.FundingRate;
            result = true;
        }
        else
        {
            double value = double.NaN;
            switch (historyType)
            {
                case HistoryType.Last:
                {
                    value = historyItem[PriceType.Last];
                    volume = historyItem[PriceType.Volume];
                    if (CalculateTicks)
                    {
                        ticks = 1;
                    }
                    openInterest = historyItem[PriceType.OpenInterest];
                    fundingRate = historyItem[PriceType.FundingRate];
                    quoteAssetVolume = historyItem[PriceType.QuoteAssetVolume];
                    result = true;
                    break;
                }
                case HistoryType.Ask:
                {
                    value = historyItem[PriceType.Ask];
                    result = true;
                    break;
                }
                case HistoryType.Bid:
                {
                    value = historyItem[PriceType.Bid];
                    result = true;
                    break;
                }
                case HistoryType.BidAsk:
                {
                    value = (historyItem[PriceType.Bid] + historyItem[PriceType.Ask]) / 2;
                    result = true;
                    break;
                }
                case HistoryType.Mark:
                {
                    value = historyItem[PriceType.Mark];
                    result = true;
                    break;
                }
            }
            open = value;
            high = value;
            low = value;
            close = value;
        }

        barUpdate = new BarUpdate
        {
            TimeLeft = historyItem.TimeLeft,
            Open = open,
            High = high,
            Low = low,
            Close = close,
            Volume = volume,
            QuoteAssetVolume = quoteAssetVolume,
            Ticks = ticks,
            OpenInterest = openInterest,
            FundingRate = fundingRate
        };

        return result;
    }

    /// <summary>
    /// Quotes are used only for Bid, Ask and BidAsk histories, trades only for Last, and marks only
    /// for Mark; any other pairing returns false. A mark with NaN size leaves volume at 0. Each
    /// trade counts one tick here, and UpdateHistoryItemBar later applies the CalculateTicks check.
    /// </summary>
    private bool TryConvertMessageQuoteToBarUpdate(MessageQuote messageQuote, out BarUpdate barUpdate)
    {
        DateTime messageQuoteTime = messageQuote.Time;

        double open = double.NaN;
        double openInterest = double.NaN;
        double fundingRate = double.NaN;
        double volume = 0;
        double quoteAssetVolume = 0;
        int ticks = 0;

        bool result = false;

        switch (messageQuote)
        {
            case Quote quote:
            {
                switch (historyType)
                {

                    case HistoryType.Bid:
                    {
                        open = quote.Bid;
                        result = true;
                        break;
                    }
                    case HistoryType.Ask:
                    {
                        open = quote.Ask;
                        result = true;
                        break;
                    }
                    case HistoryType.BidAsk:
                    {
                        open = (quote.Bid + quote.Ask) / 2;
                        result = true;
                        break;
                    }
                }
                break;
            }
            case Last last:
            {
                if (historyType == HistoryType.Last)
                {
                    open = last.Price;
                    volume = last.Size;
                    openInterest = last.OpenInterest;
                    quoteAssetVolume = last.QuoteAssetVolume;
                    ticks = 1;
                    result = true;
                }

                break;
            }
            case Mark mark:
            {
                if (historyType == HistoryType.Mark)
                {
                    open = mark.Price;
                    if (!double.IsNaN(mark.Size))
                    {
                        volume = mark.Size;
                    }

                    result = true;
                }
                break;
            }
            case DayBar dayBar:
            {
                // A default time sends this update through the DayBar branch of
                // TryProcessBarUpdate, which merges it without session checks.
                messageQuoteTime = default;
                openInterest = dayBar.OpenInterest;
                fundingRate = dayBar.FundingRate;
                result = true;
                break;
            }
        }

        barUpdate = new BarUpdate
        {
            TimeLeft = messageQuoteTime,
            Open = open,
            High = open,
            Low = open,
            Close = open,
            Volume = volume,
            QuoteAssetVolume = quoteAssetVolume,
            Ticks = ticks,
            OpenInterest = openInterest,
            FundingRate = fundingRate
        };

        return result;
    }

    /// <summary>
    /// Returns true when the update was used. newHistoryItem is non-null only when a new bar was
    /// started. A DayBar update merges into the current bar if one exists, and returns true with
    /// null even when no bar exists yet.
    /// </summary>
    private bool TryProcessBarUpdate(in BarUpdate barUpdate, out IHistoryItem? newHistoryItem)
    {
        newHistoryItem = null;
        if (barUpdate.TimeLeft == default)
        {
            // DayBar
            if (currentHistoryItemBar != null)
            {
                UpdateHistoryItemBar(currentHistoryItemBar, in barUpdate);
            }

            return true;
        }

        // The session monitor is advanced to this update's time first, so the status read next
        // reflects this update.
        SessionTransitionMonitor.TryTransitSession(barUpdate.TimeLeft);

        var sessionStatus = SessionTransitionMonitor.SessionStatus;
        bool ignoreBarUpdate;

        // Daily and longer periods. Updates during DayOfFinish or DayOfStart are rejected. A new
        // bar starts when there is none or the time reaches the current bar's right border, and
        // the creator's start point is then taken from the session for that time. Otherwise the
        // update merges only during Open, PreMarket or PostMarket.
        if (historyPeriod.BasePeriod >= BasePeriod.Day)
        {
            ignoreBarUpdate = sessionStatus == SessionStatus.DayOfFinish || sessionStatus == SessionStatus.DayOfStart;
            if (ignoreBarUpdate)
            {
                return false;
            }

            if (currentHistoryItemBar == null || barUpdate.TimeLeft >= currentHistoryItemBar.TimeRight)
            {
                historyItemBarCreator.StartDateTime = SessionTransitionMonitor.GetCurrentStartingPoint(barUpdate.TimeLeft);
                currentHistoryItemBar = CreateHistoryItemBar(in barUpdate);
                newHistoryItem = currentHistoryItemBar;
                return true;
            }

            if (sessionStatus == SessionStatus.Open ||
                sessionStatus == SessionStatus.PreMarket ||
                sessionStatus == SessionStatus.PostMarket)
            {
                UpdateHistoryItemBar(currentHistoryItemBar, in barUpdate);
                return true;
            }

            return false;
        }

        // Intraday periods: when ignoreBarUpdate is true, a new bar is started rather than the
        // update being dropped. This happens when there is no bar, when the time is at or past the
        // right border, or when the session is PreMarket or DayOfFinish.
        ignoreBarUpdate = currentHistoryItemBar == null
                          || barUpdate.TimeLeft >= currentHistoryItemBar.TimeRight
                          || sessionStatus == SessionStatus.PreMarket
                          || sessionStatus == SessionStatus.DayOfFinish;

        if (ignoreBarUpdate)
        {
            // For intraday periods the start point is requested with a default time rather than
            // the update's time.
            historyItemBarCreator.StartDateTime = SessionTransitionMonitor.GetCurrentStartingPoint(default);
            currentHistoryItemBar = CreateHistoryItemBar(in barUpdate);
            newHistoryItem = currentHistoryItemBar;
            return true;
        }

        UpdateHistoryItemBar(currentHistoryItemBar, in barUpdate);
        return true;
    }

    /// <summary>
    /// Borders come from the creator for the update's time, and open comes from the update. Known
    /// open interest and funding rate are carried over from the previous bar, so a new bar still
    /// shows the last values if its first update lacks them. The merge below then sets the other
    /// fields.
    /// </summary>
    private HistoryItemBar CreateHistoryItemBar(in BarUpdate barUpdate)
    {
        historyItemBarCreator.FindBarBorders(barUpdate.TimeLeft, out var barTicksLeft, out var barTicksRight);

        var historyItemBar = new HistoryItemBar
        {
            TicksLeft = barTicksLeft,
            TicksRight = barTicksRight,
            Open = barUpdate.Open
        };

        if (currentHistoryItemBar != null)
        {
            if (!double.IsNaN(currentHistoryItemBar.OpenInterest))
            {
                historyItemBar.OpenInterest = currentHistoryItemBar.OpenInterest;
            }

            if (!double.IsNaN(currentHistoryItemBar.FundingRate))
            {
                historyItemBar.FundingRate = currentHistoryItemBar.FundingRate;
            }
        }

        UpdateHistoryItemBar(historyItemBar, in barUpdate);

        return historyItemBar;
    }

    /// <summary>
    /// Merge rules: high keeps the maximum and low the minimum, treating NaN on the bar as unset;
    /// close, open interest and funding rate take the latest non-NaN value; volume and quote asset
    /// volume are summed; ticks are summed only when CalculateTicks holds. Example: a bar with high
    /// 10 and low 9, updated with 11, ends with high 11, low 9 and close 11.
    /// </summary>
    private void UpdateHistoryItemBar(HistoryItemBar historyItemBar, in BarUpdate barUpdate)
    {
        if (!double.IsNaN(barUpdate.High))
        {
            historyItemBar.High = double.IsNaN(historyItemBar.High)
                ? barUpdate.High
                : Math.Max(historyItemBar.High, barUpdate.High);
        }

        if (!double.IsNaN(barUpdate.Low))
        {
            historyItemBar.Low = double.IsNaN(historyItemBar.Low)
                ? barUpdate.Low
                : Math.Min(historyItemBar.Low, barUpdate.Low);
        }

        if (!double.IsNaN(barUpdate.Close))
        {
            historyItemBar.Close = barUpdate.Close;
        }

        if (!double.IsNaN(barUpdate.Volume))
        {
            historyItemBar.Volume += barUpdate.Volume;
        }

        if (!double.IsNaN(barUpdate.QuoteAssetVolume))
        {
            historyItemBar.QuoteAssetVolume += barUpdate.QuoteAssetVolume;
        }

        if (CalculateTicks)
        {
            historyItemBar.Ticks += barUpdate.Ticks;
        }

        if (!double.IsNaN(barUpdate.OpenInterest))
        {
            historyItemBar.OpenInterest = barUpdate.OpenInterest;
        }

        if (!double.IsNaN(barUpdate.FundingRate))
        {
            historyItemBar.FundingRate = barUpdate.FundingRate;
        }
    }
}
