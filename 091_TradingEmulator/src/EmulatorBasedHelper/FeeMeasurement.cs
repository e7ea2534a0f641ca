namespace EmulatorBasedHelper
{
    /// <summary>
    /// How a fee value is applied to a fill.
    /// </summary>
    public enum FeeMeasurement
    {
        None,
        Absolute,
        AbsolutePerLot,
        Percent,
    }
}
