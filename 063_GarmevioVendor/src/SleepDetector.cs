namespace GarmevioVendor
{
    /// <summary>Watches for the machine sleeping (the vendor's sleepMonitor; no piece here starts or reads it).</summary>
    internal sealed class SleepDetector
    {
    }
}
