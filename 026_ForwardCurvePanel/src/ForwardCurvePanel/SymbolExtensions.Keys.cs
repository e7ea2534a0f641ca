namespace ForwardCurvePanel
{
    /// <summary>
    /// The ids of the symbols' extra fields that the fair price is read from (the other half of the class, which the
    /// folder lacks): each gives its own name.
    /// </summary>
    public static partial class SymbolExtensions
    {
        internal static string ADDITIONAL_INFO_FUTURE_ARBITRAGEINTEREST => nameof(ADDITIONAL_INFO_FUTURE_ARBITRAGEINTEREST);
        internal static string ADDITIONAL_INFO_FAIRPRICE => nameof(ADDITIONAL_INFO_FAIRPRICE);
        internal static string ADDITIONAL_INFO_SPOT_SYMBOL_INFO => nameof(ADDITIONAL_INFO_SPOT_SYMBOL_INFO);
    }
}
