namespace 쑻
{
    // A copy of a server configuration whose connection points Connect changes (ServerConfiguration's copy).
    internal sealed class 쑻쑽 : GarmevioVendor.ServerConfiguration
    {
        public 쑻쑽(GarmevioVendor.ServerConfiguration other) : base(other)
        {
        }
    }
}
