namespace BacktestOptimizePanel
{
    /// <summary>
    /// What the panel does: run one backtest (쒛쒔) or optimize (쒛쒾).
    /// </summary>
    internal enum BacktestOptimizeMode
    {
        쒛쒔,
        쒛쒾,
    }

    /// <summary>
    /// How a backtest is played: interactively at a chosen speed (쒛쒃), interactively at the highest speed (쒛쓅), or
    /// not interactively at once (쒛쓬).
    /// </summary>
    internal enum BacktestPlaybackMode
    {
        쒛쒃,
        쒛쓅,
        쒛쓬,
    }
}
