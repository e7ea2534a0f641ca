// The ladder price column's texts and localization keys, which the repo doesn't hold: each getter gives its own name
// (DESIGN.md, hidden strings).
namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// A static class whose every member is a read-only property returning its own identifier
    /// through nameof, for example Text_HighPrice returns "Text_HighPrice". Each text is thus a
    /// compile-time constant equal to the member name. Because the text follows the identifier
    /// exactly, renaming a member changes the string every caller receives, including any stored or
    /// looked-up value keyed by it. Members are internal, so only this assembly can read them. The
    /// class holds no state, and reading a member never fails or allocates.
    /// </summary>
    internal static class lp
    {
        internal static string AddToMarked => nameof(AddToMarked);
        internal static string DisplayType => nameof(DisplayType);
        internal static string MarkedRow => nameof(MarkedRow);
        internal static string RecentLastExecutedSizeType_LastExecutedSize => nameof(RecentLastExecutedSizeType_LastExecutedSize);
        internal static string ScalperGroup => nameof(ScalperGroup);
        internal static string Text_Background => nameof(Text_Background);
        internal static string Text_Broker => nameof(Text_Broker);
        internal static string Text_ClearMarked => nameof(Text_ClearMarked);
        internal static string Text_DayHighLowZone => nameof(Text_DayHighLowZone);
        internal static string Text_DayHighLowZoneColors => nameof(Text_DayHighLowZoneColors);
        internal static string Text_DelMarked => nameof(Text_DelMarked);
        internal static string Text_Executed => nameof(Text_Executed);
        internal static string Text_Font => nameof(Text_Font);
        internal static string Text_High => nameof(Text_High);
        internal static string Text_HighColors => nameof(Text_HighColors);
        internal static string Text_HighLow => nameof(Text_HighLow);
        internal static string Text_HighPrice => nameof(Text_HighPrice);
        internal static string Text_HistoryDefault => nameof(Text_HistoryDefault);
        internal static string Text_HistoryType => nameof(Text_HistoryType);
        internal static string Text_LastHour => nameof(Text_LastHour);
        internal static string Text_LastPrice => nameof(Text_LastPrice);
        internal static string Text_LastTrade => nameof(Text_LastTrade);
        internal static string Text_LastTradingDay => nameof(Text_LastTradingDay);
        internal static string Text_LastTradingDays => nameof(Text_LastTradingDays);
        internal static string Text_Left => nameof(Text_Left);
        internal static string Text_LongColor => nameof(Text_LongColor);
        internal static string Text_Low => nameof(Text_Low);
        internal static string Text_LowColors => nameof(Text_LowColors);
        internal static string Text_Marked => nameof(Text_Marked);
        internal static string Text_MarkedMenu => nameof(Text_MarkedMenu);
        internal static string Text_Position => nameof(Text_Position);
        internal static string Text_PositionView => nameof(Text_PositionView);
        internal static string Text_PrevSettlementPrice => nameof(Text_PrevSettlementPrice);
        internal static string Text_PrevSettlementPriceLabel => nameof(Text_PrevSettlementPriceLabel);
        internal static string Text_PriceSuffix => nameof(Text_PriceSuffix);
        internal static string Text_Right => nameof(Text_Right);
        internal static string Text_Session => nameof(Text_Session);
        internal static string Text_ShortColor => nameof(Text_ShortColor);
        internal static string Text_ShowPrevSettlementPrice => nameof(Text_ShowPrevSettlementPrice);
        internal static string Text_Terminal => nameof(Text_Terminal);
        internal static string Text_ValueSide => nameof(Text_ValueSide);
        internal static string Text_VolumePrefix => nameof(Text_VolumePrefix);
        internal static string Text_VolumeSuffix => nameof(Text_VolumeSuffix);
        internal static string Text_Vwap => nameof(Text_Vwap);
        internal static string Text_VwapColors => nameof(Text_VwapColors);
        internal static string Text_VwapLabel => nameof(Text_VwapLabel);
        internal static string Width => nameof(Width);
    }
}
