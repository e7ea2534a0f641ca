/*
 * Resolves instrument reference data from the engine, turns it into platform symbol messages with
 * tick ranges and extra info, and answers history metadata and history requests. The engine
 * requests here share one blocking pattern: Interlocked.Increment of lastRequestId gives a new id,
 * a ResponseWaiter is stored in _responseWaiters under that id, the engine is called with the id,
 * the caller waits up to 15 seconds, and the waiter is then removed. Resolved reference data is
 * cached in _instrumentMap under the "name.exchange" key from GetMessageSymbolId.
 * GetFullReferenceData and LoadHistory read that cache. GetPriceTick calls SetSymbolDetails first
 * and then adds ticks, currency and extra info on top.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Linq;
using AuthenticodeExaminer;
using System.Collections.Concurrent;
using com.omnesys.omne.om;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer;
using UsersAudit;
using System.Security.Cryptography.X509Certificates;

namespace GarmevioVendor
{
    public sealed partial class GarmevioVendor : Vendor
    {
        /// <summary>
        /// This returns null when the exchange is not supported, when no reply arrives within 15
        /// seconds, or when the reply is empty or carries an error code. A successful result is
        /// cached in _instrumentMap under "symbol.exchange", and a repeat request overwrites that entry.
        /// </summary>
        private RefDataInfo SymbolRequest(string symbol, string exchange)
        {
            // The exchange check comes before everything else, so an unsupported exchange neither
            // writes to the cache nor sends any request.
            if (!_supportedExchanges.Contains(exchange))
                return null;
            // In callbacks-only mode no engine request is made. A bare record holding only symbol
            // and exchange is cached and returned, and it replaces any fuller entry already stored
            // under the same key.
            if (_callbacksOnly)
            {
                RefDataInfo newSymbol = new RefDataInfo
                {
                    Symbol = symbol,
                    Exchange = exchange,
                };

                _instrumentMap[GetMessageSymbolId(newSymbol)] = newSymbol;

                return newSymbol;
            }
            // Interlocked.Increment gives each request a distinct id even when several threads ask
            // at once, and that id ties the reply to this waiter.
            var responseWaiter = new ResponseWaiter<RefDataInfo>(Interlocked.Increment(ref lastRequestId));
            // The waiter is registered before the engine call, so it is already in place when a
            // reply for this id could arrive.
            _responseWaiters[responseWaiter.RequestId] = responseWaiter;
            garmevioEngine.getRefData(exchange, symbol, responseWaiter.RequestId);
            bool finished = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(15));
            // The waiter is removed whether or not the wait finished, so timed-out requests do not
            // leave entries behind in _responseWaiters. The removed value is not used.
            _responseWaiters.TryRemove(responseWaiter.RequestId, out var waiterBase);
            if (!finished)
                return null;

            var responseSymbol = responseWaiter.Response;
            if (responseSymbol == null)
                return null;

            // A nonzero RpCode marks a failed lookup. Its text from OMErrors is logged and nothing
            // is cached.
            if (responseSymbol.RpCode != 0)
            {
                Core.Instance.Loggers.Log(Strings.FailedToLoadSymbolDetails + OMErrors.OMgetErrorDesc(responseSymbol.RpCode), loggingLevel: LoggingLevel.Error);
                return null;
            }

            // The key comes from the symbol and exchange in the reply, not from the request
            // arguments, so the cache holds whatever names the engine sent back.
            _instrumentMap[GetMessageSymbolId(responseSymbol)] = responseSymbol;
            return responseSymbol;
        }
        /// <summary>
        /// rangesData and its Rows must be non-null, because the method reads them without a check.
        /// Tick values are price increment times SinglePointValue. For example, an increment of
        /// 0.25 with a point value of 50 gives 12.5 per tick.
        /// </summary>
        private void GetPriceTick(MessageSymbol symbol, RefDataInfo referenceData, PriceIncrInfo rangesData)
        {
            SetSymbolDetails(symbol, referenceData);
            symbol.NettingType = NettingType.Gross;
            symbol.QuotingType = SymbolQuotingType.Regular;

            // With a single row, its price bounds are ignored and one tick applies at every price.
            if (rangesData.Rows.Count == 1)
            {
                var rule = rangesData.Rows.First();
                symbol.VariableTickList = new List<VariableTick>
                {
                    new VariableTick(rule.PriceIncr, referenceData.SinglePointValue * rule.PriceIncr, volumeThreshold: null)
                };
            }
            else
            {
                var convertedRanges = new List<VariableTick>();
                foreach (var range in rangesData.Rows)
                {
                    // Defaults are an inclusive open lower bound. A FirstOperator value not listed
                    // in the switch keeps these defaults.
                    double startPrice = double.NegativeInfinity;
                    bool leftInclude = true;
                    switch (range.FirstOperator)
                    {
                        case CmpOperator.UNDEFINED:
                            startPrice = double.NegativeInfinity;
                            leftInclude = true;
                            break;
                        case CmpOperator.NONE:
                            startPrice = double.NegativeInfinity;
                            leftInclude = true;
                            break;
                        // A strict greater-than leaves the start price out of the band. For
                        // example, "> 10" gives start 10 with leftInclude false.
                        case CmpOperator.CMP_OP_GT:
                            startPrice = range.FirstPrice;
                            leftInclude = false;
                            break;
                        case CmpOperator.CMP_OP_GTE:
                            startPrice = range.FirstPrice;
                            leftInclude = true;
                            break;
                    }

                    double endPrice = double.PositiveInfinity;
                    // CMP_OP_LT and CMP_OP_LTE both only set the end price, and no flag for
                    // including the end is passed on. For example, a row "> 10 and <= 20" becomes
                    // the band from 10 (excluded) to 20.
                    switch (range.LastOperator)
                    {
                        case CmpOperator.UNDEFINED:
                            endPrice = double.PositiveInfinity;
                            break;
                        case CmpOperator.CMP_OP_LT:
                        case CmpOperator.CMP_OP_LTE:
                            endPrice = range.LastPrice;
                            break;
                    }
                    // Each row becomes one band in the same order as the rows. Duplicates are
                    // removed after the loop.
                    convertedRanges.Add(new VariableTick(startPrice, endPrice, leftInclude, rangeTick: range.PriceIncr,rangeTickValue: referenceData.SinglePointValue * range.PriceIncr, passThroughCommission:null));
                }
                // Only one range is kept per distinct tick size and start price, namely the first
                // row seen with that pair, and the survivors are then sorted by start price.
                // Example: two identical rows with tick 0.01 collapse to one entry, while bands
                // that share a tick but start at different prices are all kept.
                symbol.VariableTickList = convertedRanges
                    .GroupBy(r => new { Tick = r.RangeTick.ToString(), r.RangeStart })
                    .Select(g => g.First())
                    .OrderBy(t => t.RangeStart)
                    .ToList();
            }
            // The currency is pushed as an asset before the symbol points at it, so the quoting
            // currency id has a matching asset message. The minimum change of 0.01 is fixed and
            // does not come from the reference data.
            if (!String.IsNullOrEmpty(referenceData.Currency))
            {
                PushMessage(new MessageAsset()
                {
                    Id = referenceData.Currency,
                    Name = referenceData.Currency,
                    MinimumChange = 0.01
                });
                symbol.QuotingCurrencyAssetID = referenceData.Currency;
            }
            // The list is built new each time, replacing any earlier extra info. SortIndex runs
            // from 100 to 170 here, and the optional items below take 180 and 190, which keeps
            // them last.
            symbol.SymbolAdditionalInfo = new List<AdditionalInfoItem>
            {
                new AdditionalInfoItem
                {
                    Id = Strings.PointValue,
                    NameKey = loc.key(Strings.PointValueAdditionInfo),
                    ToolTipKey = loc.key(Strings.PointValueTooltip),
                    DataType = ComparingType.Double,
                    Value = referenceData.SinglePointValue,
                    SortIndex = 100,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.CapPrice,
                    NameKey = loc.key(Strings.CapPriceAdditionInfo),
                    ToolTipKey = loc.key(Strings.CapPriceTooltip),
                    DataType = ComparingType.Double,
                    Value = referenceData.CapPrice,
                    SortIndex = 120,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.FloorPrice,
                    NameKey = loc.key(Strings.FloorPriceiAdditionInfo),
                    ToolTipKey = loc.key(Strings.FloorPriceTooltip),
                    DataType = ComparingType.Double,
                    Value = referenceData.FloorPrice,
                    SortIndex = 130,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.Tradable,
                    NameKey = loc.key(Strings.TradableTradableAdditionalInfo),
                    ToolTipKey = loc.key(Strings.TradableTooltip),
                    DataType = ComparingType.String,
                    Value = referenceData.IsTradable,
                    SortIndex = 140,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.MaximumVariation,
                    NameKey = loc.key(Strings.MaximumVariationAdditionInfo),
                    ToolTipKey = loc.key(Strings.MaximumVariationTooltip),
                    DataType = ComparingType.Double,
                    Value = referenceData.MaxPriceVariation,
                    SortIndex = 150,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.OpenTime,
                    NameKey = loc.key(Strings.OpenTimeAdditionalInfo),
                    ToolTipKey = loc.key(Strings.OpenTimeTooltip),
                    DataType = ComparingType.String,
                    Value = referenceData.OpenTime,
                    SortIndex = 160,
                    GroupInfo = Strings.Symbol
                },
                new AdditionalInfoItem
                {
                    Id = Strings.HoursCode,
                    NameKey = loc.key(Strings.HoursCodeAdditionalInfo),
                    ToolTipKey = loc.key(Strings.HoursCodeTooltip),
                    DataType = ComparingType.String,
                    Value = referenceData.PeriodCode,
                    SortIndex = 170,
                    GroupInfo = Strings.Symbol
                },
            };
            // Strike operator info is added only when SetSymbolDetails mapped the instrument type
            // to Options.
            if (symbol.SymbolType == SymbolType.Options)
            {
                symbol.SymbolAdditionalInfo.Add(new AdditionalInfoItem
                {
                    Id = Strings.StrikeOperator,
                    NameKey = loc.key(Strings.StrikeOperatorAdditionalInfo),
                    ToolTipKey = loc.key(Strings.StrikeOperatorTooltip),
                    DataType = ComparingType.String,
                    Value = referenceData.StrikeOperator,
                    SortIndex = 180,
                    GroupInfo = Strings.Symbol
                });
            }
            // The linked trading symbol is stored as a hidden id in the same "name.exchange" form
            // used as the _instrumentMap key, so other code can find the order symbol without showing it
            // to the user.
            if (!String.IsNullOrEmpty(referenceData.TradingSymbol) && !String.IsNullOrEmpty(referenceData.TradingExchange))
            {
                symbol.SymbolAdditionalInfo.Add(new AdditionalInfoItem
                {
                    Id = Strings.HiddenSymbolInfo,
                    DataType = ComparingType.String,
                    Value = GetMessageSymbolId(referenceData.TradingSymbol, referenceData.TradingExchange),
                    Visible = false,
                    Hidden = true,
                    SortIndex = 190,
                    GroupInfo = Strings.Symbol
                });
            }
        }
        /// <summary>
        /// Returns null only on timeout. Unlike the other requests, the reply is returned as it
        /// arrived, without an RpCode check.
        /// </summary>
        private PriceIncrInfo GetRanges(string symbol, string exchange)
        {
            var responseWaiter = new ResponseWaiter<PriceIncrInfo>(Interlocked.Increment(ref lastRequestId));
            _responseWaiters[responseWaiter.RequestId] = responseWaiter;
            garmevioEngine.getPriceIncrInfo(symbol, exchange, responseWaiter.RequestId);
            bool finished = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(15));
            _responseWaiters.TryRemove(responseWaiter.RequestId, out var waiterBase);
            if (!finished)
                return null;

            return responseWaiter.Response;
        }
        /// <summary>
        /// Swaps in a different record only when all three hold: the instrument type is the product
        /// type, the product code equals the symbol, and a trading symbol is present. In that case
        /// the trading instrument's reference data is returned.
        /// </summary>
        private RefDataInfo GetFullReferenceData(RefDataInfo referenceData)
        {

            if (referenceData.InstrumentType != Strings.ProductExchangeType)
                return referenceData;   //already has correct data
            if (referenceData.ProductCode != referenceData.Symbol)
                return referenceData;   //already has correct data
            if (string.IsNullOrEmpty(referenceData.TradingSymbol))
                return referenceData;   // nothing to return

            var orderSymbolId = GetMessageSymbolId(referenceData.TradingSymbol, referenceData.TradingExchange);
            // The cache is checked first. SymbolRequest caches what it finds, so later calls for
            // the same trading symbol make no engine request.
            if (!_instrumentMap.TryGetValue(orderSymbolId, out var exchangeSymbol))
            {
                exchangeSymbol = SymbolRequest(referenceData.TradingSymbol, referenceData.TradingExchange);
                // If the trading symbol cannot be resolved, the product record is returned, so
                // callers always get non-null data back.
                if (exchangeSymbol == null)
                    return referenceData;
            }
            return exchangeSymbol;
        }
        /// <summary>
        /// Waits up to 15 seconds. It returns null on timeout or when RpCode is nonzero, and
        /// otherwise returns the engine's reply for the underlying, exchange and expiration.
        /// </summary>
        private InstrumentByUnderlyingInfo GetInstrumentsList(string underlyingSymbol, string exchange, string expirationDate)
        {
            var responseWaiter = new ResponseWaiter<InstrumentByUnderlyingInfo>(Interlocked.Increment(ref lastRequestId));
                _responseWaiters[responseWaiter.RequestId] = responseWaiter;
                garmevioEngine.getInstrumentByUnderlying(underlyingSymbol, exchange, expirationDate, responseWaiter.RequestId);
                bool finished = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(15));
                _responseWaiters.TryRemove(responseWaiter.RequestId, out var waiterBase);
                if (!finished)
                    return null;
                if (responseWaiter.Response.RpCode != 0)
                    return null;
                return responseWaiter.Response;
        }
        /// <summary>
        /// Same request pattern as the other lookups, asking for the binary contracts of a product
        /// code. It returns null on timeout or when RpCode is nonzero.
        /// </summary>
        private BinaryContractListInfo GetBinaryList(string productCode, string exchange)
        {
            var responseWaiter = new ResponseWaiter<BinaryContractListInfo>(Interlocked.Increment(ref lastRequestId));
            _responseWaiters[responseWaiter.RequestId] = responseWaiter;
            garmevioEngine.listBinaryContracts(productCode, exchange, responseWaiter.RequestId);
            bool finished = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(15));
            _responseWaiters.TryRemove(responseWaiter.RequestId, out var waiterBase);
            if (!finished)
                return null;
            if (responseWaiter.Response.RpCode != 0)
                return null;
            return responseWaiter.Response;
        }
        private static string GetMessageSymbolId(RefDataInfo referenceData)
        {
            return GetMessageSymbolId(referenceData.Symbol, referenceData.Exchange);
        }
        /// <summary>
        /// This is the key format for _instrumentMap and for underlier and hidden ids: name, then
        /// Strings.Dot, then exchange.
        /// </summary>
        private static string GetMessageSymbolId(string name, string exchange)
        {
            return $"{name}{Strings.Dot}{exchange}";
        }
        /// <summary>
        /// Builds the same "name.exchange" string as GetMessageSymbolId, so quote ids and symbol
        /// ids for one instrument are equal.
        /// </summary>
        private static string GetMessageSymbolQuote(string name, string exchange)
        {
            return $"{name}{Strings.Dot}{exchange}";
        }
        /// <summary>
        /// Unlisted type strings are logged and mapped to Unknown. The binary future type, empty
        /// and null also map to Unknown but are not logged. The spot type maps to Bonds.
        /// </summary>
        private static SymbolType ConvertInstrumentType(string instrumentTypeString)
        {
            switch (instrumentTypeString)
            {
                case Strings.ProductExchangeType:
                case Strings.ExchangeType:
                case Strings.FutureSpreadType:
                case Strings.BinaryFutureSpreadType:
                    return SymbolType.Futures;
                case Strings.OptionType:
                case Strings.FutureOptionSpreadType:
                case Strings.BinaryOptionSpreadType:
                case Strings.FutureOptionType:
                case Strings.BinaryOptionType:
                    return SymbolType.Options;
                case Strings.SpotType:
                    return SymbolType.Bonds;
                case Strings.EquityType:
                    return SymbolType.Equities;
                case Strings.BinaryFutureOptionSpreadType:
                    return SymbolType.Synthetic;
                case Strings.BinaryFutureType:
                    return SymbolType.Unknown;
                case Strings.EmptyString:
                case null:
                    return SymbolType.Unknown;
            }
            Core.Instance.Loggers.Log(Strings.PCWSPOPTchain_full + instrumentTypeString + Strings._no_mapping_to_TP_symbol_type, LoggingLevel.System);
            return SymbolType.Unknown;
        }
        /// <summary>
        /// Instruments of these three types get FutureContractType.Calendar in SetSymbolDetails,
        /// ahead of the continuous and standard checks.
        /// </summary>
        private static bool SymbolTypesWithUnderlying(string instrumentTypeString)
        {
            return instrumentTypeString == Strings.FutureSpreadType ||
                   instrumentTypeString == Strings.BinaryFutureSpreadType ||
                   instrumentTypeString == Strings.ExchangeType;
        }
        /// <summary>
        /// Only fields present in the reference data are set. For example, UnderlierId is left
        /// alone when Underlying is empty, and it is built with the symbol's own exchange.
        /// </summary>
        private static void SetSymbolDetails(MessageSymbolInfo messageSymbol, RefDataInfo referenceData)
        {
            messageSymbol.Name = referenceData.Symbol;
            messageSymbol.Description = referenceData.Description;
            messageSymbol.ExchangeId = referenceData.Exchange;
            messageSymbol.SymbolType = ConvertInstrumentType(referenceData.InstrumentType);
            messageSymbol.HistoryType = HistoryType.Last;
            if (!string.IsNullOrEmpty(referenceData.Underlying))
                messageSymbol.UnderlierId = GetMessageSymbolId(referenceData.Underlying, referenceData.Exchange);

            if (messageSymbol.SymbolType == SymbolType.Futures)
            {
                messageSymbol.Root = referenceData.ProductCode;
                // If Expiration does not parse in the Strings.YearMonthDay format, ExpirationDate
                // is not set at all.
                if(DateTime.TryParseExact(referenceData.Expiration, Strings.YearMonthDay, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expirationDate))
                {
                    // ExpirationTime is read as Unix milliseconds, and only its UTC time of day is
                    // added to the date. For example, 3600000 adds 01:00, and a whole-day count
                    // such as 86400000 adds nothing.
                    if(long.TryParse(referenceData.ExpirationTime, out long expirationUnixTime))
                    {
                        expirationDate = expirationDate + DateTimeOffset.FromUnixTimeMilliseconds(expirationUnixTime).DateTime.TimeOfDay;    
                    }
                    // The futures expiry is marked as UTC. The options branch below leaves the
                    // kind as parsed, which is Unspecified.
                    expirationDate = DateTime.SpecifyKind(expirationDate, DateTimeKind.Utc);
                    messageSymbol.ExpirationDate = expirationDate;
                }
                // Spread and exchange types count as calendar contracts. Otherwise, a linked
                // trading symbol marks a continuous contract, and everything else is standard.
                if(SymbolTypesWithUnderlying(referenceData.InstrumentType))
                    messageSymbol.FutureContractType = FutureContractType.Calendar;
                else if(!string.IsNullOrEmpty(referenceData.TradingSymbol))
                    messageSymbol.FutureContractType = FutureContractType.Continuous;
                else
                    messageSymbol.FutureContractType = FutureContractType.Standard;                    
                // Futures list options but no further futures.
                messageSymbol.AvailableFutures = AvailableDerivatives.No;
                messageSymbol.AvailableOptions = AvailableDerivatives.Yes;
            }
            else if (messageSymbol.SymbolType == SymbolType.Options)
            {
                if (DateTime.TryParseExact(referenceData.Expiration, Strings.YearMonthDay, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expirationDate))
                {
                    if (long.TryParse(referenceData.ExpirationTime, out long expirationUnixTime))
                    {
                        expirationDate = expirationDate + DateTimeOffset.FromUnixTimeMilliseconds(expirationUnixTime).DateTime.TimeOfDay;
                    }
                    messageSymbol.ExpirationDate = expirationDate;
                }
                // StrikePrice is copied unchanged. A PutCallIndicator matching neither constant
                // leaves OptionType unset.
                messageSymbol.StrikePrice = referenceData.StrikePrice;
                switch (referenceData.PutCallIndicator)
                {
                    case Strings.PutCallIndicatorPut:
                        messageSymbol.OptionType = OptionType.Put;
                        break;
                    case Strings.PutCallIndicatorCall:
                        messageSymbol.OptionType = OptionType.Call;
                        break;
                }
            }
            else
            {
                // Every type other than futures and options offers both futures and options.
                messageSymbol.AvailableFutures = AvailableDerivatives.Yes;
                messageSymbol.AvailableOptions = AvailableDerivatives.Yes;
            }
        }
        public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken)
        {
            // The metadata is the same on every call, and the cancellation token is not read. Time
            // bars use minute and hour base periods, and each downloading step sets how wide a
            // span is fetched per chunk.
            HistoryMetadata historyMetadata = new HistoryMetadata
            {
                AllowedAggregations = new[]
                {
                    Strings.HistoryAggregationTime,
                    Strings.HistoryAggregationTick,
                    Strings.HistoryAggregationTickStatistic,
                    Strings.HistoryAggregationTimeStatistic,
                    Strings.HistoryAggregationVolumeProfile
                },
                AllowedBasePeriodsHistoryAggregationTime = new[]
                {
                    BasePeriod.Minute,
                    BasePeriod.Hour
                },
                AllowedPeriodsHistoryAggregationTime = new[]
                {
                    Period.HOUR1,
                    Period.DAY1
                },
                AllowedHistoryTypesHistoryAggregationTime = new[]
                {
                    HistoryType.Last
                },
                AllowedHistoryTypesHistoryAggregationTick = new[]
                {
                    HistoryType.Last
                },
                AllowedPeriodsHistoryAggregationTimeStatistics = new[]
                {
                    Period.MIN1
                },
                DownloadingStep_Tick = TimeSpan.FromHours(1),
                DownloadingStep_Second = TimeSpan.FromSeconds(10000),
                DownloadingStep_Minute = TimeSpan.FromMinutes(10000),
                DownloadingStep_Day = TimeSpan.FromDays(10000),
                BuildUncompletedBars = true,
            };
            return historyMetadata;
        }
        public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
        {
            // Only symbols already cached in _instrumentMap can load history; any other symbol gets an
            // empty list.
            if (!_instrumentMap.TryGetValue(requestParameters.SymbolId, out var symbol))
            {
                return new List<IHistoryItem>();
            }
            // The aggregation is dispatched by its runtime type to the matching processor, each
            // receiving the cached reference data. A type not listed here gets an empty list.
            switch (requestParameters.Aggregation)
            {
                case HistoryAggregationTick tickAggregation:
                    return ProcessTickAggregation(requestParameters, symbol);
                case HistoryAggregationTickBars tickBarAggregation:
                    return ProcessTickBarAggregation(requestParameters, symbol);
                case HistoryAggregationTime timeAggregation:
                    return ProcessTimeAggregation(requestParameters, symbol);
                case HistoryAggregationTimeStatistics timeStatisticsAggregation:
                    return ProcessTimeStatisticsAggregation(requestParameters, symbol);
                case HistoryAggregationVolumeProfile volumeProfileAggregation:
                    return ProcessVolumeProfileAggregation(requestParameters, symbol);
            }
            return new List<IHistoryItem>();
        }
    }
}
