namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector6Plugin.
    internal sealed class 쑻쒑 : GarmevioVendor.GarmevioConnector6Plugin
    {
    }
}
