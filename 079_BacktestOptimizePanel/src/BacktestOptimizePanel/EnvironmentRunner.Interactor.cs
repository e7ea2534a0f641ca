namespace BacktestOptimizePanel
{
    using TradingPlatform.BusinessLayer;

    internal sealed partial class EnvironmentRunner
    {
        /// <summary>
        /// The first panel that takes the strategy's optimizer finds the run that was interrupted last time (if
        /// any), ready to be resumed.
        /// </summary>
        public void Initialize(StrategyInfo info) => SaveInterruptedBacktesting(info);

        /// <summary>
        /// When the last panel lets it go, a run in progress is interrupted and saved.
        /// </summary>
        public void Shutdown() => InterruptBacktesting();
    }
}
