namespace BacktestOptimizePanel
{
    /// <summary>
    /// Names of the panel's files and XML elements. The runs are kept where each run record writes itself (its
    /// folder of backtests), so that the results of a strategy load from there.
    /// </summary>
    internal static class Constants
    {
        internal static readonly string OptimizePath = StringTable.BacktestsFolderName();

        internal const string TypeName = nameof(TypeName);

        internal const string MetricsName = nameof(MetricsName);
    }
}
