namespace GarmevioVendor
{
    /// <summary>The base of the connector variants whose rules a connection hands to the platform.</summary>
    internal abstract class GarmevioConnectorBase
    {
    }
}
