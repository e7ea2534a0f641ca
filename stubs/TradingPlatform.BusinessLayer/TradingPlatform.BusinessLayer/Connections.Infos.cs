// Stand-in for the trading platform's API: the connections' descriptions that the user adds (custom connections of a
// vendor), renames and removes, the vendors' metadata, removed connections and ping updates.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connections
    {
        public event Action<Connection> ConnectionRemoved;

        public event Action<ConnectionInfo> ConnectionInfoRemoved;

        public event Action<ConnectionInfo> ConnectionInfoRenamed;

        public event Action PingUpdated;

        public ConnectionInfo CreateCustomConnectionInfo(string name, string vendorName, string group) =>
            new ConnectionInfo { Name = name, VendorName = vendorName, Group = group, CreationType = ConnectionCreationType.CustomTap, AllowCreateCustomConnections = true };

        public void AddConnectionInfo(ConnectionInfo info)
        {
            lock (this.sync)
                this.connectionsInfo.Add(info);
        }

        public void RemoveConnectionInfo(ConnectionInfo info)
        {
            lock (this.sync)
                if (!this.connectionsInfo.Remove(info))
                    return;
            this.ConnectionInfoRemoved?.Invoke(info);
        }

        public void RenameConnectionInfo(ConnectionInfo info, string name)
        {
            info.Name = name;
            this.ConnectionInfoRenamed?.Invoke(info);
        }

        internal VendorMetaData GetVendorMetaData(string vendorName)
        {
            lock (this.sync)
                return vendorName != null && this.vendors.TryGetValue(vendorName, out var vendor) ? vendor.MetaData : null;
        }

        internal void OnConnectionRemoved(Connection connection) => this.ConnectionRemoved?.Invoke(connection);

        internal void OnPingUpdated() => this.PingUpdated?.Invoke();
    }
}
