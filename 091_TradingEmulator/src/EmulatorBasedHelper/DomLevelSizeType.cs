namespace EmulatorBasedHelper
{
    /// <summary>
    /// Whether an order-book level keeps its recorded size or takes a custom one.
    /// </summary>
    public enum DomLevelSizeType
    {
        Original,
        Custom,
    }
}
