namespace BacktestOptimizePanel.Backtests
{
    internal sealed partial class BacktestRecord
    {
        /// <summary>
        /// Where the connections of the run find its files (the backtest result connection reads the run's folder).
        /// </summary>
        internal string FilterProviderName => FolderPath;
    }
}
