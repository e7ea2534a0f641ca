/*
 * Fetches bar statistics, per-price volume profiles and individual trades for one instrument over
 * a time window, and turns them into history items. Each request takes a fresh id from
 * lastRequestId, stores a ResponseWaiter under that id in _responseWaiters, sends the id with the
 * engine request, blocks in WaitForResponse, and then removes the waiter. Bar times come either
 * from a date string or from epoch seconds plus microseconds. Tick results are kept per window and
 * instrument in _estimatedTickSizeHistoryMap.
 */
namespace GarmevioVendor
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using com.omnesys.rapi;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;

    public sealed partial class GarmevioVendor : Vendor
    {
        /// <summary>
        /// Builds one HistoryItemTimeStatistics per returned bar inside the requested window, with
        /// totals for volume and trades and their buy and sell split.
        /// </summary>
        private IList<IHistoryItem> GetTimeStatisticsHistory(HistoryRequestParameters parameters, RefDataInfo refData)
        {
            var result = new List<IHistoryItem>();
            // A null result from CreateReplayBarParams ends the call with an empty list, and no
            // request is sent.
            var barParams = CreateReplayBarParams(parameters, refData);
            if (barParams == null)
                return result;
            // Interlocked.Increment keeps ids unique across concurrent callers. Response starts as
            // an empty list so the Count used in the logs below has a value even when nothing
            // arrives.
            var waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId)) { Response = new List<BarInfo>() };
            // The waiter is stored before replayBars is called, so it is already in the map while
            // the request is outstanding.
            _responseWaiters[waiter.RequestId] = waiter;
            barParams.Context = waiter.RequestId;
            var success = false;
            Log($"Requesting bars from {parameters.FromTime} to {parameters.ToTime}", "orange");
            var knownError = false;
            try
            {
                garmevioEngine.replayBars(barParams);
                // The wait ends after 60 seconds, when success is reported, or when the caller's
                // token is cancelled.
                success = waiter.WaitForResponse(TimeSpan.FromSeconds(60), parameters.CancellationToken);
                Core.Instance.Loggers.Log($"Bar request completed in {waiter.Elapsed}, success: {success}, bars received: {waiter.Response.Count}, aggregation: {parameters.Aggregation}, from: {parameters.FromTime.ToString(a.n.쓢쒥())}, to: {parameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Verbose);
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
                // A match here only suppresses the timeout message shown to the user further down.
                // The exception is still logged and the result is empty.
                if (e.Message == a.n.쓢쓞())
                    knownError = true;
            }

            // This runs after both the normal path and the catch, so a waiter never stays in the
            // map once its request has finished.
            _responseWaiters.TryRemove(waiter.RequestId, out _);
            Log($"Bar request completed, success: {(success ? "yes" : "no")}, bars received: {waiter.Response?.Count ?? 0}, elapsed time: {waiter.Elapsed.TotalSeconds:N3}, from: {parameters.FromTime}, to: {parameters.ToTime}", "orange");
            // A cancelled request returns an empty list without any user message, even if some
            // bars had arrived.
            if (parameters.CancellationToken.IsCancellationRequested)
                return result;
            if (!success)
            {
                if (!knownError)
                    PushMessage(MessageDealTicket.CreateRefuseDealTicket(loc._(requestTimeoutText, default, "timeout")));
                return result;
            }
            if (waiter.Response == null)
                return result;
            var easternZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            foreach (var bar in waiter.Response)
            {
                if (parameters.CancellationToken.IsCancellationRequested)
                    break;

                DateTime barTime;
                // Bars with a date string are handled here. All other bars carry a start time as
                // Unix seconds plus microseconds.
                if (!string.IsNullOrEmpty(bar.SpecifiedDate))
                {
                    if (!DateTime.TryParseExact(bar.SpecifiedDate, a.n.쓣(), CultureInfo.InvariantCulture, DateTimeStyles.None, out barTime))
                        continue;
                    // This moves the date back to the Monday of its week. (DayOfWeek + 6) % 7
                    // counts the days since Monday: Wednesday (3) gives 2, and Sunday (0) gives 6.
                    if (barParams.Type == BarType.Weekly)
                        barTime = barTime.AddDays(-(((int)barTime.DayOfWeek + 6) % 7));
                    // Whether daylight saving applies is checked on the parsed date itself. A
                    // parsed midnight becomes 21:00 of the previous day in summer and 22:00
                    // outside it.
                    barTime = barTime.AddHours(easternZone.IsDaylightSavingTime(barTime) ? -3 : -2);
                }
                else
                {
                    // As an example, StartSsboe 60 with StartUsecs 500000 gives 1970-01-01
                    // 00:01:00.5 UTC.
                    var startTime = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime;
                    barTime = startTime.AddMicroseconds(bar.StartUsecs);
                }

                // Both bounds are inclusive, so a bar exactly at FromTime or ToTime is kept.
                if (barTime < parameters.FromTime || barTime > parameters.ToTime)
                    continue;
                // The volumes come from the bar totals, but the buy and sell trade counts are sums
                // over the bar's per-price profile arrays.
                result.Add(new HistoryItemTimeStatistics
                {
                    TicksLeft = barTime.Ticks,
                    Volume = bar.Volume,
                    BuyVolume = bar.BuyerAsAggressorVolume,
                    SellVolume = bar.SellerAsAggressorVolume,
                    Trades = bar.NumTrades,
                    BuyTrades = bar.ProfileBuyerAsAggressorNumTrades.Sum(),
                    SellTrades = bar.ProfileSellerAsAggressorNumTrades.Sum()
                });
            }

            return result;
        }

        /// <summary>
        /// Follows the same request, wait and time-conversion steps as GetTimeStatisticsHistory,
        /// but emits one HistoryItemVolumeProfile per bar, keyed by price level.
        /// </summary>
        private IList<IHistoryItem> GetVolumeProfileHistory(HistoryRequestParameters parameters, RefDataInfo refData)
        {
            var result = new List<IHistoryItem>();
            var barParams = CreateReplayBarParams(parameters, refData);
            if (barParams == null)
                return result;
            var waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId)) { Response = new List<BarInfo>() };
            _responseWaiters[waiter.RequestId] = waiter;
            barParams.Context = waiter.RequestId;
            var success = false;
            Log($"Requesting volume profiles from {parameters.FromTime} to {parameters.ToTime}", "orange");
            var knownError = false;
            try
            {
                garmevioEngine.replayBars(barParams);
                success = waiter.WaitForResponse(TimeSpan.FromSeconds(60), parameters.CancellationToken);
                Core.Instance.Loggers.Log($"Bar request completed in {waiter.Elapsed}, success: {success}, bars received: {waiter.Response.Count}, aggregation: {parameters.Aggregation}, from: {parameters.FromTime.ToString(a.n.쓢쒥())}, to: {parameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Verbose);
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
                if (e.Message == a.n.쓢쓞())
                    knownError = true;
            }

            _responseWaiters.TryRemove(waiter.RequestId, out _);
            Log($"Bar request completed, success: {(success ? "yes" : "no")}, bars received: {waiter.Response?.Count ?? 0}, elapsed time: {waiter.Elapsed.TotalSeconds:N3}, from: {parameters.FromTime}, to: {parameters.ToTime}", "orange");
            if (parameters.CancellationToken.IsCancellationRequested)
                return result;
            if (!success)
            {
                if (!knownError)
                    PushMessage(MessageDealTicket.CreateRefuseDealTicket(loc._(requestTimeoutText, default, "timeout")));
                return result;
            }

            if (waiter.Response == null)
                return result;

            var easternZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
            foreach (var bar in waiter.Response)
            {
                if (parameters.CancellationToken.IsCancellationRequested)
                    break;

                DateTime barTime;
                if (!string.IsNullOrEmpty(bar.SpecifiedDate))
                {
                    if (!DateTime.TryParseExact(bar.SpecifiedDate, a.n.쓣(), CultureInfo.InvariantCulture, DateTimeStyles.None, out barTime))
                        continue;
                    if (barParams.Type == BarType.Weekly)
                        barTime = barTime.AddDays(-(((int)barTime.DayOfWeek + 6) % 7));
                    barTime = barTime.AddHours(easternZone.IsDaylightSavingTime(barTime) ? -3 : -2);
                }
                else
                {
                    var startTime = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime;
                    barTime = startTime.AddMicroseconds(bar.StartUsecs);
                }

                // Bars without ProfilePrices produce no item at all, not an empty profile.
                if (barTime < parameters.FromTime ||
                    barTime > parameters.ToTime ||
                    bar.ProfilePrices == null)
                    continue;

                // Dictionary.Add throws if ProfilePrices holds the same price twice within one
                // bar.
                var priceLevels = new Dictionary<double, VolumeDataItem>();

                // Every Profile* array is read at the same index as ProfilePrices, so each one
                // must be at least as long as ProfilePrices.
                for (var index = 0; index < bar.ProfilePrices.Count; index++)
                    priceLevels.Add((double)(decimal)bar.ProfilePrices[index],
                        new VolumeDataItem
                        {
                            Volume = (double)(bar.ProfileNoAggressorVolumes[index] + bar.ProfileBuyerAsAggressorVolumes[index] + bar.ProfileSellerAsAggressorVolumes[index]),
                            BuyVolume = bar.ProfileBuyerAsAggressorVolumes[index],
                            SellVolume = bar.ProfileSellerAsAggressorVolumes[index],
                            Trades = bar.ProfileNoAggressorNumTrades[index] + bar.ProfileBuyerAsAggressorNumTrades[index] + bar.ProfileSellerAsAggressorNumTrades[index],
                            BuyTrades = bar.ProfileBuyerAsAggressorNumTrades[index],
                            SellTrades = bar.ProfileSellerAsAggressorNumTrades[index],
                        });

                result.Add(new HistoryItemVolumeProfile
                {
                    TicksLeft = barTime.Ticks,
                    PriceLevels = priceLevels
                });
            }

            return result;
        }

        /// <summary>
        /// Returns trades in the window as HistoryItemLast items with strictly increasing
        /// timestamps, and reuses a stored result for an identical window and instrument.
        /// </summary>
        private IList<IHistoryItem> GetTickHistory(HistoryRequestParameters parameters, RefDataInfo refData)
        {
            var result = new List<IHistoryItem>();
            // An empty or inverted window returns at once, with no request and no caching.
            if (parameters.FromTime >= parameters.ToTime)
                return result;
            // Conversion to Unix seconds drops fractions of a second. A window that lies inside
            // one second therefore yields equal values and an empty result.
            var fromSeconds = (int)new DateTimeOffset(parameters.FromTime).ToUnixTimeSeconds();
            var toSeconds = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
            if (fromSeconds == toSeconds)
                return result;
            // The key joins both second values with the symbol and exchange, with no separator.
            var cacheKey = $"{fromSeconds}{toSeconds}{refData.Symbol}{refData.Exchange}";
            // The lock makes the cache check, the request and the cache write one step, so
            // concurrent tick requests run one after another.
            lock (_responseWaiters)
            {
                // The cached list instance itself is returned, not a copy.
                if (_estimatedTickSizeHistoryMap.TryGetValue(cacheKey, out var cached))
                    return cached;
                var waiter = new ResponseWaiter<List<TradeInfo>>(Interlocked.Increment(ref lastRequestId)) { Response = new List<TradeInfo>() };
                _responseWaiters[waiter.RequestId] = waiter;
                var success = false;
                Log($"Requesting ticks from {parameters.FromTime} to {parameters.ToTime}", "orange");
                try
                {
                    garmevioEngine.replayTrades(refData.Exchange, refData.Symbol, fromSeconds, toSeconds, waiter.RequestId);
                    success = waiter.WaitForResponse(TimeSpan.FromSeconds(60), parameters.CancellationToken);
                    Core.Instance.Loggers.Log($"Tick data request completed in {waiter.Elapsed}, success: {success}, ticks received: {waiter.Response.Count}, from: {parameters.FromTime.ToString(a.n.쓢쒥())}, to: {parameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Verbose);
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }

                _responseWaiters.TryRemove(waiter.RequestId, out _);
                Log($"Tick data request completed, success: {(success ? "yes" : "no")}, ticks received: {waiter.Response?.Count ?? 0}, elapsed time: {waiter.Elapsed.TotalSeconds:N3}, from: {parameters.FromTime}, to: {parameters.ToTime}", "orange");
                if (parameters.CancellationToken.IsCancellationRequested)
                    return result;
                if (!success)
                {
                    // Unlike the bar methods, every failure here pushes the timeout message,
                    // because no error text is checked.
                    PushMessage(MessageDealTicket.CreateRefuseDealTicket(loc._(requestTimeoutText, default, "timeout")));
                    return result;
                }

                if (waiter.Response == null)
                    return result;
                var trades = waiter.Response;
                // The received list is reversed in place before it is iterated.
                trades.Reverse();
                var lastTicks = 0L;
                foreach (var trade in trades)
                {
                    var item = new HistoryItemLast();
                    var tradeOffset = DateTimeOffset.FromUnixTimeSeconds(trade.Ssboe);
                    var tradeTime = tradeOffset.UtcDateTime;
                    tradeTime = tradeTime.AddMicroseconds(trade.Usecs);
                    item.TicksLeft = tradeTime.Ticks;
                    item.Price = (double)(decimal)trade.Price;
                    item.Volume = trade.Size;
                    item.AggressorFlag = GetAggressorFlag(trade.AggressorSide);
                    // Equal or earlier timestamps are pushed just past the previous one, so the
                    // sequence always rises. Three trades at tick T become T, T+1 and T+2. The
                    // first trade is left as it is, because lastTicks is still 0.
                    if (lastTicks != 0L && lastTicks >= item.TicksLeft)
                        item.TicksLeft = lastTicks + 1;
                    lastTicks = item.TicksLeft;
                    // The window filter uses the adjusted ticks, and trades outside the window
                    // still move lastTicks forward.
                    if (item.TicksLeft >= parameters.FromTime.Ticks && item.TicksLeft <= parameters.ToTime.Ticks)
                        result.Add(item);
                }

                // Only successful, uncancelled requests reach this point, so failures are never
                // cached. An empty success is cached.
                _estimatedTickSizeHistoryMap[cacheKey] = result;
            }

            return result;
        }
    }
}
