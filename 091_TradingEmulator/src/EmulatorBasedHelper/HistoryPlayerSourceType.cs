namespace EmulatorBasedHelper
{
    /// <summary>
    /// Which recorded stream the emulator's order book is built from.
    /// </summary>
    public enum HistoryPlayerSourceType
    {
        HISTORY,
        LAST,
        BID,
        ASK,
        MARK,
        MIDPOINT,
        BidAsk,
        OnlyBars,
        OnlyTick,
        OnlyBidTick,
        OnlyAskTick,
        OnlyBidAskTick,
        BarsIfNoTickInActiveSession,
    }
}
