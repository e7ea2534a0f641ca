namespace 쑻
{
    // The engine's admin callbacks: GarmevioAdmCallbacks under the name that Connect uses.
    internal sealed class 쑻쒍 : GarmevioVendor.GarmevioAdmCallbacks
    {
    }
}
