namespace GarmevioVendor
{
    // The engine's admin callbacks: GarmevioAdmCallbacks under the name that Connect uses.
    internal sealed class EngineAdmCallbacks : GarmevioAdmCallbacks
    {
    }
}
