namespace GarmevioVendor
{
    /// <summary>A handler kept by name in the vendor's callback map (no piece here adds one).</summary>
    internal sealed class CallbackHandler
    {
    }
}
