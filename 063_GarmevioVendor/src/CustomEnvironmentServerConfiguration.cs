namespace GarmevioVendor
{
    // A copy of a server configuration whose connection points Connect changes (ServerConfiguration's copy).
    internal sealed class CustomEnvironmentServerConfiguration : ServerConfiguration
    {
        public CustomEnvironmentServerConfiguration(ServerConfiguration other) : base(other)
        {
        }
    }
}
