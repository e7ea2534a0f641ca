namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The bot view's names of the view model's properties that it binds: each gives its own name.
    /// </summary>
    internal static class Model
    {
        public const string Connected = nameof(Connected);
        public const string NotConnected = nameof(NotConnected);
        public const string Connections = nameof(Connections);
        public const string Enabled = nameof(Enabled);
        public const string Dependencies = nameof(Dependencies);
    }
}
