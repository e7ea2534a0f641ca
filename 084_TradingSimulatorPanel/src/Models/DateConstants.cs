namespace TradingSimulatorPanel.Models
{
    /// <summary>
    /// Names of the model's settings and of the emulation connection's settings that it fills.
    /// </summary>
    internal static class DateConstants
    {
        internal const string DateFrom = nameof(DateFrom);
        internal const string DateTo = nameof(DateTo);
        internal const string Symbols = nameof(Symbols);
        internal const string AdditionalParameters = nameof(AdditionalParameters);
        internal const string Snapshot = nameof(Snapshot);
    }
}
