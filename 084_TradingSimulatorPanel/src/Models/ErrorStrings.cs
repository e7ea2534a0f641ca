namespace TradingSimulatorPanel.Models
{
    /// <summary>
    /// Why the model can't emulate (its last error).
    /// </summary>
    internal static class ErrorStrings
    {
        internal const string No_SymbolToEmulate = nameof(No_SymbolToEmulate);
        internal const string InvalidSymbol = nameof(InvalidSymbol);
        internal const string ConnectionIsNotEstablished = nameof(ConnectionIsNotEstablished);
        internal const string SymbolIsLoading = nameof(SymbolIsLoading);
    }
}
