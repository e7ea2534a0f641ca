namespace BacktestOptimizePanel.Backtests
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The runs of one strategy, shared by the panels that show it.
    /// </summary>
    internal interface IMultithreadedProcessingResults : StrategyInteractor
    {
        IEnumerable<OptimizationByTradeResult> Results { get; }

        event Action<OptimizationByTradeResult> OnResultAdded;

        event Action<OptimizationByTradeResult> OnResultRemoved;

        void Add(OptimizationByTradeResult result);

        void Remove(OptimizationByTradeResult result);
    }
}
