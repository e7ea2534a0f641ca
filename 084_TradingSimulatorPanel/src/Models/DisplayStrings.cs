namespace TradingSimulatorPanel.Models
{
    /// <summary>
    /// Localization keys and text pieces of the model's settings.
    /// </summary>
    internal static class DisplayStrings
    {
        internal const string LocalizationGroup = nameof(LocalizationGroup);
        internal const string Date_From = nameof(Date_From);
        internal const string Date_To = nameof(Date_To);
        internal const string Common_Settings = nameof(Common_Settings);
        internal const string Symbol_On = nameof(Symbol_On);
        internal const string Etc = nameof(Etc);
    }
}
