// Stand-in for the trading platform's API: a log of one connection's own, named for the vendor.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionLogger
    {
        public ConnectionLogger(string name, string connectionId)
        {
            this.Name = name;
            this.ConnectionId = connectionId;
        }

        public string Name { get; }
        public string ConnectionId { get; }
    }
}
