namespace StrategyManagerPanel
{
    /// <summary>
    /// Which tables the strategy manager panel shows; the panel hands it to the mode popup (parameter "쓷"), whose
    /// check boxes set it on the panel.
    /// </summary>
    internal sealed class StrategyManagerModeControl : IStrategyManagerPanel
    {
        private readonly IStrategyManagerPanel panel;

        public StrategyManagerModeControl(IStrategyManagerPanel panel) => this.panel = panel;

        public bool IsMetricsTableVisible { get => this.panel.IsMetricsTableVisible; set => this.panel.IsMetricsTableVisible = value; }
        public bool IsLogsTableVisible { get => this.panel.IsLogsTableVisible; set => this.panel.IsLogsTableVisible = value; }
    }
}
