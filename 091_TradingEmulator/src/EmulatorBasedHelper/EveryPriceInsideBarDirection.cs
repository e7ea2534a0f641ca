namespace EmulatorBasedHelper
{
    /// <summary>
    /// The order in which the prices inside a bar are walked.
    /// </summary>
    public enum EveryPriceInsideBarDirection
    {
        Auto,
        ByBarDirection,
        FromHighToLow,
        FromLowToHigh,
        Increase,
        Decrease,
        BarDirection,
        BasedOnBarDirection,
        Bycicle,
        HighLow,
        LowHigh,
        HighToLow,
        LowToHigh,
        OhlcOrder,
        Timing,
        Up,
        Down,
    }
}
