namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector1Plugin.
    internal sealed class 쑻쓑 : GarmevioVendor.GarmevioConnector1Plugin
    {
    }
}
