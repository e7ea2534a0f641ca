namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector4Plugin.
    internal sealed class 쑻쒫 : GarmevioVendor.GarmevioConnector4Plugin
    {
    }
}
