namespace BacktestOptimizePanel
{
    /// <summary>
    /// The state of an optimization run (the panel names it by its obfuscated names too).
    /// </summary>
    internal enum EnvironmentState
    {
        Idle,
        Processing,
        OptimizationPaused,
        쒕쓚 = Idle,
        쒕쓛 = Processing,
        쒕쓸 = OptimizationPaused,
    }
}
