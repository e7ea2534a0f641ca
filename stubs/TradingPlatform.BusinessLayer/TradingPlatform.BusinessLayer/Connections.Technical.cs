// Stand-in for the trading platform's API: technical connections (made by a panel for its own session, e.g. a
// replay) and removing a connection.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connections
    {
        public ConnectionInfo CreateTechnicalConnectionInfo(string name, string vendorName, string connectionId) =>
            new ConnectionInfo { ConnectionId = connectionId, Name = name, VendorName = vendorName, TechnicalName = name };

        public void RemoveConnection(Connection connection)
        {
            lock (this.sync)
                if (!this.all.Remove(connection))
                    return;
            this.OnConnectionRemoved(connection);
        }
    }
}
