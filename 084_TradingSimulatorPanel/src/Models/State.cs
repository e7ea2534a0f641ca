namespace TradingSimulatorPanel.Models
{
    /// <summary>
    /// State of the panel model's emulation.
    /// </summary>
    internal enum State
    {
        NothingToEmulate,
        Error,
        ReadyToRun,
        IsRunning,
        ConnectionFailed,
    }
}
