// Stand-in for the trading platform's API: the platform's connections: the registered vendors and the connections made with them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connections
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, (VendorMetaData MetaData, Func<Vendor> Create)> vendors = new Dictionary<string, (VendorMetaData, Func<Vendor>)>();
        private readonly List<ConnectionInfo> connectionsInfo = new List<ConnectionInfo>();
        private readonly List<Connection> all = new List<Connection>();

        public ConnectionInfo[] ConnectionsInfo { get { lock (this.sync) return this.connectionsInfo.ToArray(); } }
        public Connection[] All { get { lock (this.sync) return this.all.ToArray(); } }
        public Connection[] Connected => this.All.Where(c => c.Connected).ToArray();

        public event Action<Connection> ConnectionAdded;
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>Registers a vendor found by its static GetVendorMetaData, with its default connections.</summary>
        public void RegisterVendor(VendorMetaData metaData, Func<Vendor> create)
        {
            lock (this.sync)
            {
                if (this.vendors.ContainsKey(metaData.VendorName))
                return;
            this.vendors[metaData.VendorName] = (metaData, create);
                foreach (var info in metaData.GetDefaultConnections?.Invoke() ?? new List<ConnectionInfo>())
                    this.connectionsInfo.Add(info);
            }
        }

        public Connection CreateConnection(ConnectionInfo info)
        {
            (VendorMetaData MetaData, Func<Vendor> Create) vendor;
            lock (this.sync)
            {
                if (!this.vendors.TryGetValue(info.VendorName, out vendor))
                    throw new ArgumentException($"No vendor named '{info.VendorName}' is registered.");
            }
            info.Settings ??= vendor.MetaData.GetConnectionParameters?.Invoke() ?? new List<SettingItem>();
            var connection = new Connection(info, vendor.Create);
            connection.StateChanged += (sender, e) => this.ConnectionStateChanged?.Invoke(sender, e);
            lock (this.sync)
                this.all.Add(connection);
            this.ConnectionAdded?.Invoke(connection);
            return connection;
        }
    }
}
