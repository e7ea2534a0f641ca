namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    // The kind of a chart's price reference line (its label's place and colour follow it):
    // the values that the day high/low and price levels renderers name.
    public enum HighLowType
    {
        High,
        Low,
        Middle,
        Open,
        PrevHigh,
        PrevLow,
        PrevMiddle,
        PrevOpen,
        PrevClose,
        SettlementPrice,
        PrevSettlementPrice,
        TopPriceLimit,
        BottomPriceLimit,
        WeekOpen,
        WeekHigh,
        WeekMiddle,
        WeekLow,
        PrevWeekOpen,
        PrevWeekHigh,
        PrevWeekMiddle,
        PrevWeekLow,
        MonthOpen,
        MonthHigh,
        MonthMiddle,
        MonthLow,
        PrevMonthOpen,
        PrevMonthHigh,
        PrevMonthMiddle,
        PrevMonthLow
    }
}
