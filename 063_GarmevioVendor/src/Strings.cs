/*
 * These are compile-time string constants for the vendor module, each holding its own identifier
 * as its value. Because they are const, callers can use them in switch case labels and attribute
 * arguments, which the method-based tables elsewhere in the module do not allow. Member names
 * within a class are unique, so no two constants here are equal and each can serve as a distinct
 * key.
 */
namespace GarmevioVendor
{
    /// <summary>
    /// The vendor's string table, missing here: each entry gives its own name (hidden strings stay hidden; DESIGN.md).
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// The entries ending in Type, through SpotType and OptionType, each give a different
        /// value, so mapping code can tell every kind apart by comparing the string alone.
        /// </summary>
        internal const string BinaryFutureOptionSpreadType = nameof(BinaryFutureOptionSpreadType);
        internal const string BinaryFutureSpreadType = nameof(BinaryFutureSpreadType);
        internal const string BinaryFutureType = nameof(BinaryFutureType);
        internal const string BinaryOptionSpreadType = nameof(BinaryOptionSpreadType);
        internal const string BinaryOptionType = nameof(BinaryOptionType);
        /// <summary>
        /// Settings such as CapPrice, FloorPrice, HoursCode, MaximumVariation, OpenTime,
        /// PointValue, StrikeOperator and Tradable each come as a group: the base name, a Tooltip
        /// entry and an addition-info entry, each its own key.
        /// </summary>
        internal const string CapPrice = nameof(CapPrice);
        internal const string CapPriceAdditionInfo = nameof(CapPriceAdditionInfo);
        internal const string CapPriceTooltip = nameof(CapPriceTooltip);
        internal const string Dot = nameof(Dot);
        internal const string EmptyString = nameof(EmptyString);
        internal const string EquityType = nameof(EquityType);
        internal const string ExchangeType = nameof(ExchangeType);
        internal const string FailedToLoadSymbolDetails = nameof(FailedToLoadSymbolDetails);
        internal const string FloorPrice = nameof(FloorPrice);
        internal const string FloorPriceTooltip = nameof(FloorPriceTooltip);
        internal const string FloorPriceiAdditionInfo = nameof(FloorPriceiAdditionInfo);
        internal const string FutureOptionSpreadType = nameof(FutureOptionSpreadType);
        internal const string FutureOptionType = nameof(FutureOptionType);
        internal const string FutureSpreadType = nameof(FutureSpreadType);
        internal const string HiddenSymbolInfo = nameof(HiddenSymbolInfo);
        /// <summary>
        /// The five HistoryAggregation entries are separate keys, one for each of the Tick,
        /// TickStatistic, Time, TimeStatistic and VolumeProfile names.
        /// </summary>
        internal const string HistoryAggregationTick = nameof(HistoryAggregationTick);
        internal const string HistoryAggregationTickStatistic = nameof(HistoryAggregationTickStatistic);
        internal const string HistoryAggregationTime = nameof(HistoryAggregationTime);
        internal const string HistoryAggregationTimeStatistic = nameof(HistoryAggregationTimeStatistic);
        internal const string HistoryAggregationVolumeProfile = nameof(HistoryAggregationVolumeProfile);
        internal const string HoursCode = nameof(HoursCode);
        internal const string HoursCodeAdditionalInfo = nameof(HoursCodeAdditionalInfo);
        internal const string HoursCodeTooltip = nameof(HoursCodeTooltip);
        internal const string MaximumVariation = nameof(MaximumVariation);
        internal const string MaximumVariationAdditionInfo = nameof(MaximumVariationAdditionInfo);
        internal const string MaximumVariationTooltip = nameof(MaximumVariationTooltip);
        internal const string OpenTime = nameof(OpenTime);
        internal const string OpenTimeAdditionalInfo = nameof(OpenTimeAdditionalInfo);
        internal const string OpenTimeTooltip = nameof(OpenTimeTooltip);
        internal const string OptionType = nameof(OptionType);
        internal const string PCWSPOPTchain_full = nameof(PCWSPOPTchain_full);
        internal const string PointValue = nameof(PointValue);
        internal const string PointValueAdditionInfo = nameof(PointValueAdditionInfo);
        internal const string PointValueTooltip = nameof(PointValueTooltip);
        internal const string ProductExchangeType = nameof(ProductExchangeType);
        /// <summary>
        /// PutCallIndicatorCall and PutCallIndicatorPut give "PutCallIndicatorCall" and
        /// "PutCallIndicatorPut", two distinct texts.
        /// </summary>
        internal const string PutCallIndicatorCall = nameof(PutCallIndicatorCall);
        internal const string PutCallIndicatorPut = nameof(PutCallIndicatorPut);
        internal const string SpotType = nameof(SpotType);
        internal const string StrikeOperator = nameof(StrikeOperator);
        internal const string StrikeOperatorAdditionalInfo = nameof(StrikeOperatorAdditionalInfo);
        internal const string StrikeOperatorTooltip = nameof(StrikeOperatorTooltip);
        internal const string Symbol = nameof(Symbol);
        internal const string Tradable = nameof(Tradable);
        internal const string TradableTooltip = nameof(TradableTooltip);
        internal const string TradableTradableAdditionalInfo = nameof(TradableTradableAdditionalInfo);
        internal const string YearMonthDay = nameof(YearMonthDay);
        /// <summary>
        /// nameof keeps the leading underscore, so this value begins with '_' exactly as the
        /// identifier does.
        /// </summary>
        internal const string _no_mapping_to_TP_symbol_type = nameof(_no_mapping_to_TP_symbol_type);
    }
}
