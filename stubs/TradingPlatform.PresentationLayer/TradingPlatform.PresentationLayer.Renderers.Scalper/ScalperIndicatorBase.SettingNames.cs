// Stand-in for the trading platform's API: the names that the ladder's columns keep their settings under (each its own
// name).
namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperIndicatorBase
    {
        public static partial class SettingNames
        {
            public const string DayHighLowZoneColors = nameof(DayHighLowZoneColors);
            public const string DayHighLowZoneVisible = nameof(DayHighLowZoneVisible);
            public const string HighColors = nameof(HighColors);
            public const string HighLowBySession = nameof(HighLowBySession);
            public const string HighLowBySessionHistoryType = nameof(HighLowBySessionHistoryType);
            public const string HighLowVisible = nameof(HighLowVisible);
            public const string LastTradeAlignment = nameof(LastTradeAlignment);
            public const string LastTradeVisualType = nameof(LastTradeVisualType);
            public const string LowColors = nameof(LowColors);
            public const string MarkedColors = nameof(MarkedColors);
            public const string MarkedPrices = nameof(MarkedPrices);
            public const string PositionLongColor = nameof(PositionLongColor);
            public const string PositionShortColor = nameof(PositionShortColor);
            public const string PositionVisible = nameof(PositionVisible);
            public const string PositionWidth = nameof(PositionWidth);
            public const string PrevSettlementPriceColors = nameof(PrevSettlementPriceColors);
            public const string PrevSettlementPriceVisible = nameof(PrevSettlementPriceVisible);
            public const string ShowLastTradeSize = nameof(ShowLastTradeSize);
            public const string Symbol = nameof(Symbol);
            public const string VwapColors = nameof(VwapColors);
            public const string VwapGroup = nameof(VwapGroup);
        }
    }
}
