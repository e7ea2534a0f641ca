/*
 * Holds constant names for the alert screens. Each constant's value is its own identifier, taken
 * through nameof, so every value is fixed at compile time. Renaming a constant also changes the
 * string it yields.
 */
namespace AlertsManagerPanel
{
    /// <summary>
    /// The names (element ids, binding paths, texts) that the alert screens call and the folder does not hold: each gives
    /// its own name.
    /// </summary>
    internal static class AlertScreenNames
    {
        /// <summary>
        /// These are const, so their values are copied into calling code at compile time and can be
        /// used in switch cases and attribute arguments.
        /// </summary>
        internal const string Checked = nameof(Checked);
        internal const string DefaultAlertSaveButtonText = nameof(DefaultAlertSaveButtonText);
        internal const string DeleteConfirmationPrefix = nameof(DeleteConfirmationPrefix);
        internal const string EnableSetting = nameof(EnableSetting);
        internal const string IsEnabled = nameof(IsEnabled);
        internal const string IsSilent = nameof(IsSilent);
        internal const string IsVisible = nameof(IsVisible);
        internal const string LabelPrefix = nameof(LabelPrefix);
        internal const string Name = nameof(Name);
        /// <summary>
        /// Recurrin and Recurring are two separate constants with the separate values "Recurrin"
        /// and "Recurring". A comparison against one never matches the other, and the same holds
        /// for SilentMessag and SilentMessage.
        /// </summary>
        internal const string Recurrin = nameof(Recurrin);
        internal const string Recurring = nameof(Recurring);
        internal const string SelectedValue = nameof(SelectedValue);
        internal const string SilentMessag = nameof(SilentMessag);
        internal const string SilentMessage = nameof(SilentMessage);
        internal const string Text = nameof(Text);
        internal const string TheAlertWillBeRemoved = nameof(TheAlertWillBeRemoved);
        internal const string TriggerDelay = nameof(TriggerDelay);
        internal const string Visibility = nameof(Visibility);
    }
}
