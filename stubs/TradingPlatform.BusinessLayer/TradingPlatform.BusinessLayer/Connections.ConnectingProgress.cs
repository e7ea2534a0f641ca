// Stand-in for the trading platform's API: the connecting progress of any connection.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connections
    {
        public event EventHandler<ConnectionConnectingProgressChangedEventArgs> ConnectionConnectingProgressChanged;

        internal void OnConnectingProgress(Connection connection, string progress) =>
            this.ConnectionConnectingProgressChanged?.Invoke(connection, new ConnectionConnectingProgressChangedEventArgs(progress));
    }
}
