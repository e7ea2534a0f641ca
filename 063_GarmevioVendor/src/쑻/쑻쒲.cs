namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector2Plugin.
    internal sealed class 쑻쒲 : GarmevioVendor.GarmevioConnector2Plugin
    {
    }
}
