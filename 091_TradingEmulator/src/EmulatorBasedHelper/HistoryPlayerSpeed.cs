namespace EmulatorBasedHelper
{
    /// <summary>
    /// How fast a replaying emulator plays its quotes: Normal and Max play them without a pause
    /// (Normal reports its progress once per emulated minute, the others once per second), Mean
    /// pauses by the request's Delay (on every DelayFrequency-th quote), Slow plays one quote per
    /// step request. The other names are the same speeds as the market replay panel names them.
    /// </summary>
    public enum HistoryPlayerSpeed
    {
        Normal,
        Mean,
        Slow,
        Max,
        Lusion_Speed = Mean,
        Lusion_Speed_with_delay = Normal,
        HighSpeed = Mean,
        // The backtest panel's names: Custom plays with its Delay; Directly, Maximum, Unlimited and AsFastAsPossible play
        // at once; DoNot (Pause) plays one quote per step request.
        DoNot = Slow,
        Pause = Slow,
        Custom = Mean,
        Directly = Max,
        Maximum = Max,
        Unlimited = Max,
        AsFastAsPossible = Max,
    }
}
