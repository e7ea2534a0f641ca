namespace StrategyManagerPanel
{
    /// <summary>
    /// Which tables the strategy manager panel shows; the panel hands it to the mode popup (parameter "쓷"), whose
    /// check boxes set it.
    /// </summary>
    internal sealed class StrategyManagerModeControl : IStrategyManagerPanel
    {
        public bool IsMetricsTableVisible { get; set; }
        public bool IsLogsTableVisible { get; set; }
    }
}
