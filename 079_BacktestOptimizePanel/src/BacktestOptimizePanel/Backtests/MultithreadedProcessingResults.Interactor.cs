namespace BacktestOptimizePanel.Backtests
{
    using TradingPlatform.BusinessLayer;

    internal sealed partial class MultithreadedProcessingResults
    {
        /// <summary>
        /// The first panel that takes the strategy's runs loads them from disk.
        /// </summary>
        public void Initialize(StrategyInfo info) => Load(info);

        public void Shutdown() => Save();
    }
}
