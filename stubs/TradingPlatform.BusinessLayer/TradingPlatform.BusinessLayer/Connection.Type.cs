// Stand-in for the trading platform's API: the kind of a connection.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public ConnectionType Type { get; set; }

        public ConnectionType ConnectionType => this.Type;
    }
}
