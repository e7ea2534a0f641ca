namespace NotificationCenter;

/// <summary>
/// The screen corner in which the pop-ups are shown.
/// </summary>
internal enum PopupsPlacement
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
