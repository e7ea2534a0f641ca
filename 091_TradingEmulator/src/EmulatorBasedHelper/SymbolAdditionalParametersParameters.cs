namespace EmulatorBasedHelper
{
    /// <summary>
    /// The per-symbol extras a simulator connection is given in its settings: the fee and the clearing of
    /// the symbol that the emulator knows under UniqueId.
    /// </summary>
    public sealed class SymbolAdditionalParametersParameters
    {
        public string UniqueId { get; set; }

        public FeeCalculationSettings Fee { get; set; }

        public ClearingParameters ClearingParameters { get; set; }
    }
}
