namespace TradingSimulatorPanel.Services
{
    /// <summary>
    /// Session state that the panel shows (and saves in the workspace as an integer).
    /// </summary>
    internal enum SimulationState
    {
        Initial,
        Starting,
        ExpireAccount,
        ExpireSession,
        Stopping,
    }
}
