// Stand-in for the trading platform's API: what the platform measures of a connected connection: its ping (the time the
// vendor's Ping took, measured once it connected) and the round trip that the vendor reports, how long it has been
// connected, the symbols subscribed at it.
using System;
using System.Diagnostics;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private DateTime connectedTime;

        public TimeSpan? PingTime { get; private set; }

        public TimeSpan? RoundTripTime { get; private set; }

        public TimeSpan Uptime => this.State == ConnectionState.Connected ? DateTime.UtcNow - this.connectedTime : TimeSpan.Zero;

        public int TotalSubscriptionsCount => Core.Instance.Symbols.Count(s => s.Connection == this && s.HasSubscriptions);

        private void OnConnected()
        {
            this.connectedTime = DateTime.UtcNow;
            var watch = Stopwatch.StartNew();
            var result = this.Ping();
            this.PingTime = watch.Elapsed;
            this.RoundTripTime = result?.RoundTripTime;
            Core.Instance.Connections.OnPingUpdated();
        }
    }
}
