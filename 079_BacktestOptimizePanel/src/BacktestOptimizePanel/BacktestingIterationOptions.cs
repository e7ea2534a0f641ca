namespace BacktestOptimizePanel
{
    using EmulatorBasedHelper.CustomRequests;

    /// <summary>
    /// How one backtest is played: interactively (the user changes its speed and steps it) or not, and at which speed.
    /// </summary>
    internal sealed class BacktestingIterationOptions
    {
        public bool IsInteractive { get; set; }

        public SetHistoryPlayerSpeedRequest Speed { get; set; }
    }
}
