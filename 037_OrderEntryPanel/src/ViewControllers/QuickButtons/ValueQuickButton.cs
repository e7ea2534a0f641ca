namespace OrderEntryPanel.ViewControllers.QuickButtons;

/// <summary>
/// One quick button: an operation and the amount it applies.
/// </summary>
internal class ValueQuickButton
{
    /// <summary>
    /// Operation to apply to orders value
    /// </summary>
    public QuickButtonOperation Operation { get; set; }
    public double Value 
    {
        get;
        set;
    }
}
