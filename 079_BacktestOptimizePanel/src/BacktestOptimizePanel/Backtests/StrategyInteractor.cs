namespace BacktestOptimizePanel.Backtests
{
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// What the panels share for one strategy (its runs, its optimizer): set up when the first panel takes it and
    /// shut down when the last one lets it go.
    /// </summary>
    internal interface StrategyInteractor
    {
        void Initialize(StrategyInfo info);

        void Shutdown();
    }
}
