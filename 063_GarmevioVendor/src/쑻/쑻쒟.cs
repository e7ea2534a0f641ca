namespace 쑻
{
    // The rules provider that Connect picks for its connection key: GarmevioConnector3Plugin.
    internal sealed class 쑻쒟 : GarmevioVendor.GarmevioConnector3Plugin
    {
    }
}
