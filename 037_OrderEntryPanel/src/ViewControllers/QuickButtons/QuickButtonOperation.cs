namespace OrderEntryPanel.ViewControllers.QuickButtons;

/// <summary>
/// What a quick button does with the value it edits.
/// </summary>
public enum QuickButtonOperation
{
    SetValue,
    Clear,
    Add,
    Deduct,
    Multiply,
    Divide,
}
