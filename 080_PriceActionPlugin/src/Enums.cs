namespace PriceActionPlugin
{
    /// <summary>The patterns the scanner knows.</summary>
    public enum PatternType
    {
        PricePivotZone,
    }

    /// <summary>Where a price lies against a pivot zone: not touching it, inside it, or through it.</summary>
    public enum Pivot
    {
        Undefined,
        Inside,
        Outside,
    }

    /// <summary>What a found pattern's price did.</summary>
    public enum ActionType
    {
        None,
        Breakout,
    }
}
