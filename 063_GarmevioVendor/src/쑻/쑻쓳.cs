namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector5Plugin.
    internal sealed class 쑻쓳 : GarmevioVendor.GarmevioConnector5Plugin
    {
    }
}
