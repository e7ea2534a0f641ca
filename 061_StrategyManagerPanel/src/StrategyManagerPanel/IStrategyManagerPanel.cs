namespace StrategyManagerPanel
{
    /// <summary>
    /// Visibility settings of the logs and metrics tables in the strategy manager panel.
    /// </summary>
    internal interface IStrategyManagerPanel
    {
        /// <summary>
        /// Each table has its own flag, so either can be shown alone.
        /// </summary>
        bool IsMetricsTableVisible { get; set; }
        bool IsLogsTableVisible { get; set; }
    }
}
