namespace OrderEntryPanel;

/// <summary>
/// Sending sources, confirmation setting names and error texts of the order entry's screens.
/// </summary>
internal static class OrderEntryDefines
{
    internal static class Constants
    {
        internal const string CONFIRM_SL_TP_MESSAGEBOX_IDENTIFIER = nameof(CONFIRM_SL_TP_MESSAGEBOX_IDENTIFIER);
        internal const string QO_SLTP_MODIFICATION_SOURCE = nameof(QO_SLTP_MODIFICATION_SOURCE);
    }

    internal static class ErrorMessages
    {
        internal const string NO_RELEVANT_SL_TP = nameof(NO_RELEVANT_SL_TP);
    }
}
