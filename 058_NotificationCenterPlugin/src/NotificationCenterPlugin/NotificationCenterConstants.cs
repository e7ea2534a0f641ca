namespace NotificationCenterPlugin;

/// <summary>
/// The notification center's names that the folder does not hold: each gives its own name.
/// </summary>
internal static class NotificationCenterConstants
{
    internal const string vectorDetailsViewName = nameof(vectorDetailsViewName);
}
