namespace BacktestOptimizePanel
{
    using global::BacktestOptimizePanel.Backtests;

    /// <summary>
    /// The optimizer of one strategy, shared by the panels that show it.
    /// </summary>
    internal interface IEnvironmentRunner : StrategyInteractor
    {
        EnvironmentState State { get; }

        bool HasDataToResumeOptimization { get; }

        void AbortBacktesting();
    }
}
