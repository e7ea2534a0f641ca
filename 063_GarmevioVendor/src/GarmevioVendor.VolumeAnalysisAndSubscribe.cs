/*
 * Turns the platform's history and volume-analysis requests into replay-bar requests for the
 * trading engine, converts the returned bars into volume-analysis data, and keeps per-key quote
 * subscriptions in step with what the platform asks for. LoadVolumeAnalysis finds the symbol's
 * reference data in _instrumentMap and picks a tick or time aggregation. It builds engine
 * parameters with CreateReplayBarParams, registers a ResponseWaiter in _responseWaiters and calls
 * replayBars, then blocks until the waiter is answered, times out or is cancelled. SubscribeSymbol
 * keeps one SubscribtionInfo per key and ORs in flags for each quote type, touching the engine
 * subscription only when those flags change. Request ids and subscription contexts are drawn from
 * the same lastRequestId counter.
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
    using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;

    public sealed partial class GarmevioVendor : Vendor
    {
        /// <summary>
        /// Maps the requested aggregation onto an engine bar type, bar size and time range. It
        /// returns null for any aggregation type or base period not handled below, so every caller
        /// must check for null before sending the request. Second, minute and hour bars and tick
        /// requests carry their bounds as Unix seconds; day and week bars carry date strings
        /// formatted with a.n.쓣().
        /// </summary>
        private static ReplayBarParams CreateReplayBarParams(HistoryRequestParameters parameters, RefDataInfo refData)
        {
            ReplayBarParams barParams = new ReplayBarParams
            {
                Symbol = refData.Symbol,
                Exchange = refData.Exchange
            };

            switch (parameters.Aggregation)
            {
                // Each bar is one tick. The start is moved one microsecond before FromTime in both
                // the seconds and microseconds fields, so the window opens just ahead of FromTime.
                // For example, FromTime 10:00:00.000000 becomes 09:59:59.999999, which lowers
                // StartSsboe by one second.
                case HistoryAggregationTick:
                    barParams.Type = BarType.Tick;
                    barParams.SpecifiedTicks = 1;
                    barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime.AddMicroseconds(-1)).ToUnixTimeSeconds();
                    barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                    barParams.StartUsecs = (int)parameters.FromTime.AddMicroseconds(-1).Microseconds();
                    barParams.EndUsecs = (int)parameters.ToTime.Microseconds();
                    break;
                // Same window as the single-tick case, but each bar groups TicksCount ticks. For
                // example, a 100-tick request sets SpecifiedTicks to 100.
                case HistoryAggregationTickBars tb:
                    barParams.Type = BarType.Tick;
                    barParams.SpecifiedTicks = tb.TicksCount;
                    barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime.AddMicroseconds(-1)).ToUnixTimeSeconds();
                    barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                    barParams.StartUsecs = (int)parameters.FromTime.AddMicroseconds(-1).Microseconds();
                    barParams.EndUsecs = (int)parameters.ToTime.Microseconds();
                    break;
                case HistoryAggregationTime hat:
                    // Plain time bars start one second before FromTime. For day and week bars this
                    // means a FromTime at midnight yields the previous day's date.
                    switch (hat.Period.BasePeriod)
                    {
                        case BasePeriod.Second:
                            barParams.Type = BarType.Second;
                            barParams.SpecifiedSeconds = hat.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime.AddSeconds(-1)).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Minute:
                            barParams.Type = BarType.Minute;
                            barParams.SpecifiedMinutes = hat.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime.AddSeconds(-1)).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Hour:
                            barParams.Type = BarType.Minute;
                            // The engine gets hours as minutes, so a 4-hour period becomes
                            // SpecifiedMinutes = 240 on a minute bar.
                            barParams.SpecifiedMinutes = hat.Period.PeriodMultiplier * 60;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime.AddSeconds(-1)).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Day:
                            barParams.Type = BarType.Daily;
                            barParams.StartCcyymmdd = parameters.FromTime.AddSeconds(-1).ToString(a.n.쓣());
                            barParams.EndCcyymmdd = parameters.ToTime.ToString(a.n.쓣());
                            break;
                        case BasePeriod.Week:
                            barParams.Type = BarType.Weekly;
                            barParams.StartCcyymmdd = parameters.FromTime.AddSeconds(-1).ToString(a.n.쓣());
                            barParams.EndCcyymmdd = parameters.ToTime.ToString(a.n.쓣());
                            break;
                        // Any other base period cannot be expressed and makes the whole request
                        // unsupported.
                        default:
                            return null;
                    }

                    break;
                // The statistics variant uses the same bar mapping but keeps FromTime exactly,
                // with no one-second shift.
                case HistoryAggregationTimeStatistics hats:
                    switch (hats.Period.BasePeriod)
                    {
                        case BasePeriod.Second:
                            barParams.Type = BarType.Second;
                            barParams.SpecifiedSeconds = hats.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Minute:
                            barParams.Type = BarType.Minute;
                            barParams.SpecifiedMinutes = hats.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Hour:
                            barParams.Type = BarType.Minute;
                            barParams.SpecifiedMinutes = hats.Period.PeriodMultiplier * 60;
                            barParams.StartSsboe = (int)new DateTimeOffset(parameters.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(parameters.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Day:
                            barParams.Type = BarType.Daily;
                            barParams.StartCcyymmdd = parameters.FromTime.ToString(a.n.쓣());
                            barParams.EndCcyymmdd = parameters.ToTime.ToString(a.n.쓣());
                            break;
                        case BasePeriod.Week:
                            barParams.Type = BarType.Weekly;
                            barParams.StartCcyymmdd = parameters.FromTime.ToString(a.n.쓣());
                            barParams.EndCcyymmdd = parameters.ToTime.ToString(a.n.쓣());
                            break;
                        default:
                            return null;
                    }

                    break;
                // Volume profile requests turn on per-price profile data. The bounds come from
                // profileParams, which copies FromTime and ToTime unchanged, so there is no shift
                // here either.
                case HistoryAggregationVolumeProfile hvp:
                    barParams.Profile = true;
                    HistoryRequestParameters profileParams = new HistoryRequestParameters
                    {
                        SymbolId = parameters.SymbolId,
                        FromTime = parameters.FromTime,
                        ToTime = parameters.ToTime,
                        CancellationToken = parameters.CancellationToken
                    };

                    switch (hvp.Period.BasePeriod)
                    {
                        case BasePeriod.Second:
                            barParams.Type = BarType.Second;
                            barParams.SpecifiedSeconds = hvp.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(profileParams.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(profileParams.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Minute:
                            barParams.Type = BarType.Minute;
                            barParams.SpecifiedMinutes = hvp.Period.PeriodMultiplier;
                            barParams.StartSsboe = (int)new DateTimeOffset(profileParams.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(profileParams.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Hour:
                            barParams.Type = BarType.Minute;
                            barParams.SpecifiedMinutes = hvp.Period.PeriodMultiplier * 60;
                            barParams.StartSsboe = (int)new DateTimeOffset(profileParams.FromTime).ToUnixTimeSeconds();
                            barParams.EndSsboe = (int)new DateTimeOffset(profileParams.ToTime).ToUnixTimeSeconds();
                            break;
                        case BasePeriod.Day:
                            barParams.Type = BarType.Daily;
                            barParams.StartCcyymmdd = profileParams.FromTime.ToString(a.n.쓣());
                            barParams.EndCcyymmdd = profileParams.ToTime.ToString(a.n.쓣());
                            break;
                        case BasePeriod.Week:
                            barParams.Type = BarType.Weekly;
                            barParams.StartCcyymmdd = profileParams.FromTime.ToString(a.n.쓣());
                            barParams.EndCcyymmdd = profileParams.ToTime.ToString(a.n.쓣());
                            break;
                        default:
                            return null;
                    }

                    break;
                default:
                    return null;
            }

            return barParams;
        }

        /// <summary>
        /// Returns Buy or Sell only on an exact match with the matching constant. Any other value,
        /// including null, gives None.
        /// </summary>
        private static AggressorFlag GetAggressorFlag(string side)
        {
            if (side == Constants.BUY_SELL_TYPE_BUY)
            {
                return AggressorFlag.Buy;
            }

            if (side == Constants.BUY_SELL_TYPE_SELL)
            {
                return AggressorFlag.Sell;
            }

            return AggressorFlag.None;
        }

        /// <summary>
        /// Volume analysis is offered only for the selected period, and uncompleted bars are built.
        /// One-minute data is downloaded in steps of 10000 minutes, about 6.9 days per step.
        /// </summary>
        public override VolumeAnalysisMetadata GetVolumeAnalysisMetadata()
        {            
            return new VolumeAnalysisMetadata
            {
                VolumeAnalysisAvailability = VolumeAnalysisAvailability.OnlySelectedPeriod,
                BuildUncompletedBars = true,
                DownloadingStepByPeriod = new Dictionary<Period, TimeSpan>
                {
                    [Period.MIN1] = TimeSpan.FromMinutes(10000),
                },
            };
        }

        /// <summary>
        /// Blocks the calling thread for up to 60 seconds while the engine replays bars, then
        /// converts them into the platform's volume-analysis form.
        /// </summary>
        public override VendorVolumeAnalysisByPeriodResponse LoadVolumeAnalysis(VolumeAnalysisByPeriodRequestParameters requestParameters)
        {
            // An unknown symbol id fails at once, without contacting the engine.
            if (!_instrumentMap.TryGetValue(requestParameters.SymbolId, out RefDataInfo sym))
            {
                return VendorVolumeAnalysisByPeriodResponse.CreateError(a.n.쓢쓑());
            }

            var p = new HistoryRequestParameters
            {
                SymbolId = requestParameters.SymbolId,
                FromTime = requestParameters.FromTime,
                ToTime = requestParameters.ToTime,
                CancellationToken = requestParameters.CancellationToken,
            };

            var now = Core.Instance.TimeUtils.DateTimeUtcNow;
            // The end is clamped to the current UTC time so the replay never asks for the future.
            // Only the copy in p is changed; requestParameters.ToTime keeps its value for the
            // caller.
            if (p.ToTime > now)
            {
                p.ToTime = now;
            }

            // Tick periods become tick bars of PeriodMultiplier ticks; every other period becomes
            // time bars. Either way CreateReplayBarParams applies its early start, which the
            // filter on FromTime below undoes.
            if (requestParameters.Period.BasePeriod == BasePeriod.Tick)
            {
                p.Aggregation = new HistoryAggregationTickBars(requestParameters.Period.PeriodMultiplier, HistoryType.Last);
            }
            else
            {
                p.Aggregation = new HistoryAggregationTime(requestParameters.Period, HistoryType.Last);
            }

            var b = CreateReplayBarParams(p, sym);
            // A null here means the period had no engine equivalent, for example a base period
            // outside second through week.
            if (b == null)
            {
                return VendorVolumeAnalysisByPeriodResponse.CreateError(a.n.쓢쒐());
            }

            // The waiter is registered under a fresh id before the request is sent. The id also
            // travels in Context, so the engine's reply can be matched back to this waiter.
            var waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId))
            {
                Response = new List<BarInfo>(),
            };

            this._responseWaiters[waiter.RequestId] = waiter;
            b.Context = waiter.RequestId;
            // This overrides any Profile value set while building, so per-price data is requested
            // only when the caller wants price levels.
            b.Profile = requestParameters.CalculatePriceLevels;

            this.Log($"{a.n.쓢쓷()}{p.FromTime}{a.n.쓢쑾()}{p.ToTime}", a.n.쓢쓵());

            try
            {
                // If the engine call throws, its message is returned as the error.
                this.garmevioEngine.replayBars(b);
            }
            catch (Exception e)
            {
                return VendorVolumeAnalysisByPeriodResponse.CreateError(e.Message);
            }

            // The waiter is removed whether the wait succeeded, timed out or was cancelled, so
            // later replies with this id find no target.
            bool loaded = waiter.WaitForResponse(TimeSpan.FromSeconds(60), p.CancellationToken);
            this._responseWaiters.TryRemove(waiter.RequestId, out _);

            this.Log($"{a.n.쓢쒢()}{(loaded ? a.n.쓢쓈() : a.n.쓢쑽())}{a.n.쓢쓛()}{waiter.Response?.Count ?? 0}{a.n.쓢쓸()}{waiter.Elapsed.TotalSeconds.ToString(a.n.쓢쒄())}{a.n.쓢쒓()}{p.FromTime}{a.n.쓢쑾()}{p.ToTime}", a.n.쓢쓵());

            // Cancellation is checked before the timeout so that a cancelled request does not also
            // push a refusal ticket.
            if (requestParameters.CancellationToken.IsCancellationRequested)
            {
                return VendorVolumeAnalysisByPeriodResponse.CreateError(a.n.쓢쓡());
            }

            if (!loaded)
            {
                // On timeout the user also sees a refusal message built from requestTimeoutText,
                // in addition to the error response.
                this.PushMessage(MessageDealTicket.CreateRefuseDealTicket(loc._(requestTimeoutText, null, a.n.쑻())));
                return VendorVolumeAnalysisByPeriodResponse.CreateError(a.n.쓢쓡());
            }

            // Each BarInfo becomes one VolumeAnalysisData keyed by its start time. Bars starting
            // before the requested FromTime, which the early start can bring in, are dropped
            // afterwards.
            var bars = waiter.Response
                .Select(bar =>
                {
                    // SpecifiedDate is only available for day bars so we should use StartSsboe for others
                    DateTime date;
                    // SpecifiedDate is parsed with the same format used for the request's date
                    // strings. If it is empty or does not parse, StartSsboe is read as Unix
                    // seconds in UTC.
                    if (string.IsNullOrEmpty(bar.SpecifiedDate) || !DateTime.TryParseExact(bar.SpecifiedDate, a.n.쓣(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        date = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime;
                    }

                    // Total volumes come straight from the bar, while buy and sell trade counts
                    // are summed from the per-price profile arrays.
                    var vba = new VolumeAnalysisData
                    {
                        TimeLeft = date,
                        Total = new VolumeAnalysisItem
                        {
                            Volume = bar.Volume,
                            BuyVolume = bar.BuyerAsAggressorVolume,
                            SellVolume = bar.SellerAsAggressorVolume,
                            Trades = bar.NumTrades,
                            BuyTrades = bar.ProfileBuyerAsAggressorNumTrades.Sum(),
                            SellTrades = bar.ProfileSellerAsAggressorNumTrades.Sum()
                        },
                    };

                    // The profile arrays are parallel and indexed by the same i, and the number of
                    // prices sets how many levels are added. Each level's totals include trades
                    // with no aggressor; for example 3 unattributed, 5 buy and 2 sell volume give
                    // Volume 10.
                    if (bar.ProfilePrices != null)
                    {
                        for (int i = 0; i < bar.ProfilePrices.Count; i++)
                        {
                            vba.PriceLevels.Add((double)bar.ProfilePrices[i], new VolumeAnalysisItem
                            {
                                Volume = bar.ProfileNoAggressorVolumes[i] + bar.ProfileBuyerAsAggressorVolumes[i] + bar.ProfileSellerAsAggressorVolumes[i],
                                BuyVolume = bar.ProfileBuyerAsAggressorVolumes[i],
                                SellVolume = bar.ProfileSellerAsAggressorVolumes[i],
                                Trades = bar.ProfileNoAggressorNumTrades[i] + bar.ProfileBuyerAsAggressorNumTrades[i] + bar.ProfileSellerAsAggressorNumTrades[i],
                                BuyTrades = bar.ProfileBuyerAsAggressorNumTrades[i],
                                SellTrades = bar.ProfileSellerAsAggressorNumTrades[i],
                            });
                        }
                    }

                    return vba;
                })
                .Where(t => t.TimeLeft >= requestParameters.FromTime)
                .ToList();

            // The interval reported back is that of p, so its end is the clamped ToTime.
            return VendorVolumeAnalysisByPeriodResponse.CreateSuccess(bars, p.Interval);
        }

        /// <summary>
        /// Adds one quote feed for a symbol id. Unknown ids are ignored silently.
        /// </summary>
        public override void SubscribeSymbol(SubscribeQuotesParameters parameters)
        {
            if (!_instrumentMap.TryGetValue(parameters.SymbolId, out RefDataInfo sym))
            {
                return;
            }

            // GetId takes sym by ref and gives the key that groups engine state, so several symbol
            // ids can share one SubscribtionInfo.
            var key = this.GetId(parameters, ref sym);

            // The first request for a key creates its entry with a fresh context from the shared
            // counter. All later engine calls for that key reuse this context.
            if (!this._subscriptionMap.TryGetValue(key, out SubscribtionInfo s))
            {
                this._subscriptionMap[key] = s = new SubscribtionInfo
                {
                    Context = Interlocked.Increment(ref this.lastRequestId),
                };
            }

            // The flags are recorded before any change so that the engine is only resubscribed
            // when the set actually grew.
            var f = s.SubscriptionFlags;

            switch (parameters.SubscribeType)
            {
                case SubscribeQuoteType.Quote:
                    {
                        s.SubscriptionFlags |= SubscriptionFlags.Best;

                        break;
                    }

                case SubscribeQuoteType.Last:
                    {
                        // Trade prints also get a per-key in-memory store of last trades, created
                        // only once and kept for one minute.
                        s.SubscriptionFlags |= SubscriptionFlags.Prints;

                        if (!this._lastQuotesMap.ContainsKey(key))
                        {
                            this._lastQuotesMap.TryAdd(key, new QuotesInMemoryStorage<Last>(TimeSpan.FromMinutes(1)));
                        }

                        break;
                    }

                case SubscribeQuoteType.Level2:
                    {
                        // The set holds the symbol ids that asked for depth on this key. Comparing
                        // the count before and after Add tells whether this id is new.
                        if (!this._admQuotesFields.TryGetValue(key, out var hs))
                        {
                            hs = new HashSet<string>();
                            this._admQuotesFields[key] = hs;
                        }

                        int i = hs.Count;
                        hs.Add(parameters.SymbolId);

                        // With aggregated depth, each new id triggers a book rebuild, and the
                        // Quotes flag joins the normal subscription. Without it, no flag changes,
                        // so by-order depth never passes through the subscribe call below.
                        if (this.쓥쓯.AggregatedLevel2)
                        {
                            if (hs.Count != i)
                            {
                                this.garmevioEngine.rebuildBook(sym.Exchange, sym.Symbol, s.Context);
                            }

                            s.SubscriptionFlags |= SubscriptionFlags.Quotes;
                        }
                        else if (hs.Count != i)
                        {
                            // Only the first id starts the by-order feed and its rebuild. Later
                            // ids only retarget the existing book's symbol id when startedReceivingSnapshot is set.
                            if (i == 0)
                            {
                                this.garmevioEngine.subscribeDbo(sym.Exchange, sym.Symbol, double.NaN, s.Context);
                                this.garmevioEngine.rebuildDboBook(sym.Exchange, sym.Symbol, double.NaN, s.Context);
                            }
                            else
                            {
                                if (this.dboSymbol.TryGetValue(key, out var mbo) && mbo.startedReceivingSnapshot)
                                {
                                    mbo.snapshotTradingSymbol = parameters.SymbolId;
                                }
                            }
                        }

                        break;
                    }
            }

            // Nothing changed, for example a second Last request on the same key, so no engine
            // call is made.
            if (f == s.SubscriptionFlags)
            {
                return;
            }

            if (s.SubscriptionFlags != 0)
            {
                // An existing engine subscription is dropped first, then the symbol is subscribed
                // again with the combined flags. For example, going from Best to Best plus Prints
                // unsubscribes once and subscribes once.
                if (f != 0)
                {
                    this.garmevioEngine.unsubscribe(sym.Exchange, sym.Symbol);
                }

                // subscriptionFlags is always added on top of the requested flags.
                var flags = s.SubscriptionFlags | this.subscriptionFlags;

                this.garmevioEngine.subscribe(sym.Exchange, sym.Symbol, flags, s.Context);
            }
            else
            {
                // With no flags left, the key's symbol is unsubscribed from the engine.
                this.garmevioEngine.unsubscribe(sym.Exchange, sym.Symbol);
            }
        }
    }
}
