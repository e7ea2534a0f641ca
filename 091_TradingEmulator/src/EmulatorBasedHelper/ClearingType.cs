namespace EmulatorBasedHelper
{
    /// <summary>
    /// What the emulator does with open positions at the end of a trading day.
    /// </summary>
    public enum ClearingType
    {
        None,
        Close,
        Swap,
        Delivery,
    }
}
