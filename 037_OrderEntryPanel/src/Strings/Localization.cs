namespace OrderEntryPanel;

/// <summary>
/// Style classes of the calculated PnL.
/// </summary>
internal static class Localization
{
    internal const string CALCULATED_PNL_POSITIVE = nameof(CALCULATED_PNL_POSITIVE);
    internal const string CALCULATED_PNL_NEGATIVE = nameof(CALCULATED_PNL_NEGATIVE);
}
