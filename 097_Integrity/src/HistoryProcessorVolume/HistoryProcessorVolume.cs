/*
 * Builds bars that each hold a fixed traded volume, either in bulk from a tick history of last
 * trades or one step at a time from live last-trade quotes. Both paths split each trade's size
 * into whole chunks of the bar volume plus a remainder. They feed those pieces through
 * AppendToBar, which owns the single open bar in currentBar and returns a bar whenever one closes.
 * Initialize must run first, since it sets the bar volume that every split and close check uses.
 * Loading the type first checks signatures and a matching product and version against the platform
 * core assembly, and ends the process otherwise.
 */
namespace HistoryProcessorVolume;

using System;
using System.Threading;
using System.Collections.Generic;
using Localization;
using TradingPlatform.BusinessLayer;

public sealed class HistoryProcessorVolume : HistoryProcessor
{
    /// <summary>
    /// Target volume for each bar, taken from the volume aggregation in Initialize.
    /// </summary>
    private Int32 volumeValue;
    /// <summary>
    /// The bar still being filled, or null when the last one closed exactly at the target; shared
    /// by history aggregation and live quote processing.
    /// </summary>
    private HistoryItemBar currentBar;

    /// <summary>
    /// Default aggregation offered for this processor: bars of 1000 volume.
    /// </summary>
    public static HistoryAggregation GetInfo() => new HistoryAggregationVolume(1000);

    /// <summary>
    /// Runs once before the type is first used, so no bar is built unless both assemblies pass the
    /// signature checks and carry the same product and version; a failed check calls
    /// Environment.Exit.
    /// </summary>
    static HistoryProcessorVolume()
    {
        Integrity.SignatureVerifier.EnsureSigned(typeof(Core).Assembly.Location);
        Integrity.SignatureVerifier.EnsureSigned(typeof(HistoryProcessorVolume).Assembly.Location);
        Integrity.AssemblyMatcher.EnsureMatching(typeof(Core).Assembly, typeof(HistoryProcessorVolume).Assembly);
    }

    public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Last;

    public HistoryProcessorVolume() : base()
    {
        this.IsResetOnDayOpeningAllowed = true;
    }

    public override void Initialize(HistoryRequestParameters historyRequestParameters)
    {
        base.Initialize(historyRequestParameters);

        // Only a volume aggregation is accepted; anything else throws, with the aggregation's name
        // appended to the message.
        if (historyRequestParameters.Aggregation is not HistoryAggregationVolume qty)
        {
            throw new InvalidOperationException(Strings.InvalidAggregationMessage() + historyRequestParameters.Aggregation.Name);
        }
        this.volumeValue = qty.VolumeValue;
    }

    public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
    {
        if (historyHolder == null) { throw new ArgumentNullException(Strings.HistoryHolderParameterName()); }
        if (historyHolder.History == null) { throw new ArgumentNullException(Strings.HistoryParameterName()); }

        // The source history must be last-trade ticks, because each item is read for its last
        // price and size.
        if (historyHolder.RequestParameters.Aggregation is not HistoryAggregationTick tick)
        {
            throw new InvalidOperationException(Strings.TickAggregationRequiredMessage());
        }

        if (tick.HistoryType != HistoryType.Last)
        {
            throw new InvalidOperationException(Strings.LastHistoryTypeRequiredMessage());
        }

        var result = new List<IHistoryItem>();
        var history = historyHolder.History;
        // When a bar is already open from earlier processing, the first bar completed in this pass
        // is left out of the result and only later ones are added. With no open bar, every
        // completed bar is added.
        Boolean skip = currentBar == null;

        for (var i = 0; i < history.Count; i++)
        {
            // Cancellation returns the bars completed so far, without the still-open bar.
            if (historyHolder.RequestParameters.CancellationToken.IsCancellationRequested)
            {
                return result;
            }
            var item = history[i];
            var price = item[PriceType.Last];
            var size = item[PriceType.Size];
            var oi = item[PriceType.OpenInterest];
            var fundingRate = item[PriceType.FundingRate];

            // Whole chunks come first: with a bar volume of 1000 and a size of 2500, the quotient
            // 2.5 truncates to 2, giving two chunks of 1000, and the 500 left over is added below.
            for (var qty = (Int32)(size / volumeValue); qty > 0; qty--)
            {
                var fixedItem = AppendToBar(history[i].TicksLeft, price, volumeValue, oi, fundingRate);
                if (fixedItem != null)
                {
                    if (skip)
                    {
                        result.Add(fixedItem);
                    }
                    else
                    {
                        skip = true;
                    }
                }
            }

            var remainder = size % volumeValue;
            if (remainder == 0)
            {
                continue;
            }

            var remainderItem = AppendToBar(history[i].TicksLeft, price, remainder, oi, fundingRate);
            if (remainderItem != null)
            {
                if (skip)
                {
                    result.Add(remainderItem);
                }
                else
                {
                    skip = true;
                }
            }
        }

        // The unfinished bar is appended last, so the result ends with the bar still being built.
        if (currentBar != null & skip)
        {
            result.Add(currentBar);
        }

        return result;
    }

    public override void ProcessQuote(MessageQuote messageQuote)
    {
        if (messageQuote == null) { throw new ArgumentNullException(Strings.MessageQuoteParameterName()); }

        var quoteItem = messageQuote as Last;
        if (quoteItem == null)
        {
            return;
        }

        var price = quoteItem.Price;
        var size = quoteItem.Size;
        var openInterest = quoteItem.OpenInterest;
        // Same chunk and remainder split as in AggregateHistory, but each piece raises events
        // through UpdateBar instead of being collected.
        for (var qty = (Int32)(size / volumeValue); qty > 0; qty--)
        {
            UpdateBar(messageQuote.Time.Ticks, price, volumeValue, openInterest);
        }

        var remainder = size % volumeValue;
        if (remainder == 0)
        {
            return;
        }
        UpdateBar(messageQuote.Time.Ticks, price, remainder, openInterest);
    }

    /// <summary>
    /// Returns the volume still needed to close the open bar, not a time: with a target of 1000 and
    /// 300 traded, it formats 700. Returns null when no bar is open.
    /// </summary>
    public override String GetTimeToNextBar()
    {
        if (currentBar == null)
        {
            return null;
        }

        return (volumeValue - currentBar.Volume).ToString(Strings.VolumeFormat());
    }

    public override void Dispose()
    { 
        this.currentBar = null;
        base.Dispose();
    }

    /// <summary>
    /// Applies one volume piece and notifies listeners. A closed bar is reported as updated,
    /// followed by a new-item event for any bar opened in its place. Otherwise a newly opened bar
    /// raises a new-item event and a growing bar raises an update. Funding rate is passed as NaN,
    /// so live quotes never overwrite it on an open bar.
    /// </summary>
    private void UpdateBar(Int64 ticks, Double price, Double volume, Double openInterest)
    {
        // Recorded before the append, since AppendToBar changes currentBar.
        var skip = currentBar == null;
        var result = AppendToBar(ticks, price, volume, openInterest, Double.NaN);

        if (result != null)
        {
            this.OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = result });

            if (currentBar != null)
            {
                this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentBar });
            }
            return;
        }

        if (skip)
        {
            this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentBar });
        }
        else
        {
            this.OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = currentBar });
        }
    }

    /// <summary>
    /// Adds one trade piece to the open bar and returns the bar it closes, or null while the bar is
    /// still filling.
    /// </summary>
    private IHistoryItem AppendToBar(Int64 ticks, Double price, Double volume, Double openInterest, Double fundingRate)
    {
        IHistoryItem evt = null;  

        if (currentBar == null)
        {
            this.currentBar = new HistoryItemBar { TicksLeft = ticks, TicksRight = ticks + 1, Open = price, High = price, Low = price, Close = price, Volume = volume, Ticks = 1, OpenInterest = openInterest, FundingRate = fundingRate };
            // A first piece exactly equal to the target closes the new bar at once and leaves no
            // open bar.
            if (currentBar.Volume == volumeValue)
            {
                evt = currentBar;
                this.currentBar = null;
            }
            return evt;
        }

        // When the base class reports a reset between the bar's start and this trade, the open bar
        // closes as it stands and this trade starts a new bar instead of being merged in.
        if (this.IsResetRequired(this.currentBar.TicksLeft, ticks))
        {
            evt = currentBar;
            this.currentBar = new HistoryItemBar { TicksLeft = ticks, TicksRight = ticks + 1, Open = price, High = price, Low = price, Close = price, Volume = volume, Ticks = 1, OpenInterest = openInterest, FundingRate = fundingRate };
            return evt;
        }

        this.currentBar.TicksRight = Math.Max(this.currentBar.TicksRight, ticks);
        this.currentBar.High = Math.Max(this.currentBar.High, price);
        this.currentBar.Low = Math.Min(this.currentBar.Low, price);
        this.currentBar.Close = price;
        this.currentBar.Volume += volume;
        this.currentBar.Ticks += 1;

        // NaN means no value, so the bar keeps its last known open interest and funding rate.
        if (!Double.IsNaN(openInterest))
        {
            this.currentBar.OpenInterest = openInterest;
        }
        if (!Double.IsNaN(fundingRate))
        {
            this.currentBar.FundingRate = fundingRate;
        }

        if (this.currentBar.Volume == volumeValue)
        {
            evt = currentBar;
            this.currentBar = null;
        }
        else if (this.currentBar.Volume > volumeValue)
        {
            // Overflow is split: with a target of 1000, a bar at 700 plus a piece of 500 reaches
            // 1200. It closes at exactly 1000, and a new bar opens at this trade's price with the
            // other 200.
            var remainder = this.currentBar.Volume;
            this.currentBar.Volume = volumeValue;
            evt = currentBar;
            this.currentBar = new HistoryItemBar { TicksLeft = ticks, TicksRight = ticks + 1, Open = price, High = price, Low = price, Close = price, Volume = (remainder - volumeValue), Ticks = 1, OpenInterest = openInterest, FundingRate = fundingRate };
        }

        return evt;
    }
}
