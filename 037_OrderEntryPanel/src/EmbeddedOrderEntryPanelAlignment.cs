namespace OrderEntryPanel;

/// <summary>
/// The side of its host that the embedded order entry panel is aligned to.
/// </summary>
public enum EmbeddedOrderEntryPanelAlignment
{
    Right,
    Left,
}
