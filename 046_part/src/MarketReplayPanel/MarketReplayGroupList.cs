namespace MarketReplayPanel
{
    /// <summary>
    /// The state of a market replay session: idle, caching and connecting, or started with its connection available.
    /// </summary>
    internal enum MarketReplayGroupList
    {
        StateIdle,
        StateInitialization,
        StateStartedAndAvailable,
    }
}
