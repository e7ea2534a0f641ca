namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnectorPlugin.
    internal sealed class 쑻쓌 : GarmevioVendor.GarmevioConnectorPlugin
    {
    }
}
